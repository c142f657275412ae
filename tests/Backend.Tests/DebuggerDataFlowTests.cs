using JetBrains.Rider.Backend.Features.Debugger.DFA;
using Microsoft.CodeAnalysis.CSharp;
using Xunit;

public class DebuggerDataFlowTests
{
  // The debugger's data-flow analysis runs the code after a stop rewritten with calls to its tracker
  // (the rewriter's caller, the debugger worker, is another process of the product): a lone if's body
  // is greyed when its condition is false, and a continue that is an if's whole body greys the rest of
  // its loop first. A member above the stopped method is given back as it was, its loop untracked.
  [Fact]
  public void TheDataFlowRewriterTracksTheCodeAfterTheStopOnly()
  {
    var code = "class A\n{\n  void G() { while (Ready()) { } }\n  void M(int[] xs)\n  {\n    var s = 0;\n    foreach (var x in xs)\n    {\n      if (x > 2) continue;\n      s += x;\n    }\n  }\n}";
    var rewritten = WithTrackerReWriter.Visit(CSharpSyntaxTree.ParseText(code), 5, 4, 3, out _, out var currentNodes, out _).ToFullString();

    Assert.Contains("void G() { while (Ready()) { } }", rewritten);
    Assert.DoesNotContain("LoopNotEnteredAssumption", rewritten);
    Assert.Contains("GrayOutAddAssumption_", rewritten);
    Assert.Matches(@"if \(.*\)\s*\{\s*___GeneratedEvaluationAssembly___Tracker\.GrayOutRestOfLoop\(.*\);\s*continue;", rewritten);
    Assert.Empty(currentNodes);
  }

  // A switch whose default label is in its first section keeps that one default: a second one
  // added by the rewriter would make the rewritten code fail to compile.
  [Fact]
  public void TheDataFlowRewriterAddsNoSecondDefaultToASwitch()
  {
    var code = "class A\n{\n  void M(int x)\n  {\n    var s = 0;\n    switch (x)\n    {\n      default:\n        s = 1;\n        break;\n      case 1:\n        s = 2;\n        break;\n    }\n  }\n}";
    var rewritten = WithTrackerReWriter.Visit(CSharpSyntaxTree.ParseText(code), 5, 4, 3, out _, out _, out _).ToFullString();

    Assert.Single(System.Text.RegularExpressions.Regex.Matches(rewritten, @"\bdefault\s*:"));
  }

  // An if's condition keeps its own value: the tracker's true hint runs only when the condition
  // holds, so a false condition does not take the hint's value and enter the if's body.
  [Fact]
  public void TheDataFlowRewriterCallsTheTrueHintOnlyOnATrueCondition()
  {
    var code = "class A\n{\n  void M(int x)\n  {\n    var s = 0;\n    if (x > 2) s = 3;\n  }\n}";
    var rewritten = WithTrackerReWriter.Visit(CSharpSyntaxTree.ParseText(code), 5, 4, 3, out _, out _, out _).ToFullString();

    Assert.Matches(@"\|\|\s*\(x > 2\)\s*&&\s*___GeneratedEvaluationAssembly___Tracker\.DropFalseHintAddTrueHint_", rewritten);
  }
}
