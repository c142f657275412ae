/*
 * Rewrites a switch statement so that entering a section at run time records the switch's node id
 * and the source ranges of the sections that were not taken, which Gray reports. The base visitor
 * rewrites the children first, while the switch id sits on myCurrentNodes. Each section then
 * starts with a walker call followed by a Gray call. When the switch has no default section, one
 * is added, so a value matching no case grays every section. When DonTRewRite is true for the
 * switch expression, the switch is not instrumented; static graying is added for the sections
 * after the one holding the original point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Diagnostics;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using Microsoft.CodeAnalysis.Text;

namespace JetBrains.Rider.Backend.Features.Debugger.DFA
{
  public partial class WithTrackerReWriter : CSharpSyntaxRewriter
  {
    public override SyntaxNode VisitSwitchStatement(SwitchStatementSyntax node)
    {
      if (DonTRewRite(node.Expression.GetLocation().GetLineSpan()))
      {
        var isFoundBefore = myNodeOrTokenFound;
        var result = base.VisitSwitchStatement(node);
        // This runs only when the target was first found inside this switch. Every section after
        // the one containing myOriginalPointLocation is then grayed, from the start of its first
        // statement to the end of its last.
        if (!isFoundBefore && myNodeOrTokenFound)
        {
          for (var i = 0; i < node.Sections.Count; i++)
          {
            if (IsLocationWithin(node.Sections[i], myOriginalPointLocation))
            {
              for (var j = i + 1; j < node.Sections.Count; j++)
              {
                // First and Last assume that each section holds at least one statement.
                var start = node.Sections[j].Statements.First().GetLocation().GetLineSpan().StartLinePosition;
                var end = node.Sections[j].Statements.Last().GetLocation().GetLineSpan().EndLinePosition;
                AddStaticGraying(start, end);
              }
            }
          }
        }

        return result;
      }

      // The id stays pushed only during the base visit, so nested rewrites see this switch as
      // their enclosing node, and sibling nodes do not.
      var switchNodeId = myNodeId++;
      myCurrentNodes.Push(switchNodeId);
      var n = (SwitchStatementSyntax) base.VisitSwitchStatement(node) ?? throw new NullReferenceException();
      myCurrentNodes.Pop();

      // For each section, the spans of its first and last statements bound the range that a Gray
      // call reports for it.
      var all = node.Sections.Select(x =>
      {
        var sc = x.Statements.First();
        var sl = x.Statements.Last();
        return (x.Statements, sc.GetLocation().GetLineSpan(), sl.GetLocation().GetLineSpan());
      }).ToArray();
      // Every label of every section is checked, so a default label placed anywhere is seen and
      // no other default is added.
      var d = node.Sections.Any(s => s.Labels.Any(l => l is DefaultSwitchLabelSyntax));
      // With one section and no default, nothing is grayed inside the section. The whole section
      // is grayed only when the added default runs.
      if (!d && node.Sections.Count == 1)
      {
        var originalSingleSection = node.Sections.Single();
        var sl = originalSingleSection.Statements.First().GetLocation().GetLineSpan().StartLinePosition.Line;
        var el = originalSingleSection.Statements.Last().GetLocation().GetLineSpan().EndLinePosition.Line;
        var sc = originalSingleSection.Statements.First().GetLocation().GetLineSpan().StartLinePosition.Character;
        var ec = originalSingleSection.Statements.Last().GetLocation().GetLineSpan().EndLinePosition.Character;

        var modifiedSingleSection = n.Sections.Single();
        // When TryHandleContinueCall returns true, its output replaces the rewritten section.
        if (TryHandleContinueCall(switchNodeId, modifiedSingleSection, originalSingleSection,
          out var tweakedBlock))
        {
          modifiedSingleSection = tweakedBlock;
        }

        var defLbl = SyntaxFactory.DefaultSwitchLabel();
        var walkerStatement = SyntaxFactory.ExpressionStatement(StartWalkingNode(switchNodeId));
        var section = modifiedSingleSection.Statements.Insert(0, walkerStatement);
        var st = new StatementSyntax[]
        {
          walkerStatement,
          SyntaxFactory.ExpressionStatement(Assertion.NotNull(Gray(switchNodeId, sl, el, sc, ec,
            originalSingleSection.GetLocation().GetLineSpan()))),
          SyntaxFactory.BreakStatement()
        };
        var defSection = SyntaxFactory.SwitchSection(new SyntaxList<SwitchLabelSyntax>(defLbl),
          new SyntaxList<StatementSyntax>(st));
        // The labels come from the original section, and the statements come from the rewritten
        // one, with the walker call first.
        return n.WithSections(new SyntaxList<SwitchSectionSyntax>(new[]
          {originalSingleSection.WithStatements(section), defSection}));
      }

      var sections = new List<SwitchSectionSyntax>();
      // Section i grays every other section. For example, with sections A, B and C, entering B
      // passes the ranges of A and C as parallel arrays of start lines, end lines, start columns
      // and end columns.
      for (var i = 0; i < node.Sections.Count; i++)
      {
        var startsAll = all.Take(i).Select(x => (x.Item2.StartLinePosition.Line, x.Item3.EndLinePosition.Line,
          x.Item2.StartLinePosition.Character, x.Item3.EndLinePosition.Character)).ToArray();
        var endsAll = all.Skip(i + 1).Select(x => (x.Item2.StartLinePosition.Line, x.Item3.EndLinePosition.Line,
          x.Item2.StartLinePosition.Character, x.Item3.EndLinePosition.Character)).ToArray();
        var perCaseAll = startsAll.Concat(endsAll).ToArray();
        var switchNodeId2 = switchNodeId;
        var startsAll2 = perCaseAll.Select(x => x.Item1).ToArray();
        var endsAll2 = perCaseAll.Select(x => x.Item2).ToArray();
        var startsAll3 = perCaseAll.Select(x => x.Item3).ToArray();
        var endsAll3 = perCaseAll.Select(x => x.Item4).ToArray();

        // The location given to Gray is this section's last label.
        var graySection = Assertion.NotNull(Gray(switchNodeId2, startsAll2, endsAll2, startsAll3, endsAll3,
          node.Sections[i].Labels.Last().GetLocation().GetLineSpan()));
        var walkerStatement = SyntaxFactory.ExpressionStatement(StartWalkingNode(switchNodeId));
        var sec = n.Sections[i];
        if (TryHandleContinueCall(switchNodeId, sec, node.Sections[i], out var tweaked))
          sec = tweaked;
        // Inserting Gray and then the walker at index 0 leaves the walker call first and Gray
        // second, both ahead of the section's own statements.
        var statements = sec.Statements.Insert(0, graySection).Insert(0, walkerStatement);
        sections.Add(sec.WithStatements(new SyntaxList<StatementSyntax>(statements)));
      }

      // The added default grays all sections, for example A, B and C, because none of them ran.
      // Its location is the switch expression, and break ends the section.
      if (!d)
      {
        var defLabel = SyntaxFactory.DefaultSwitchLabel();
        var sl = all.Select(x => x.Item2.StartLinePosition.Line).ToArray();
        var el = all.Select(x => x.Item3.EndLinePosition.Line).ToArray();
        var sc = all.Select(x => x.Item2.StartLinePosition.Character).ToArray();
        var ec = all.Select(x => x.Item3.EndLinePosition.Character).ToArray();

        var walkerStatement = SyntaxFactory.ExpressionStatement(StartWalkingNode(switchNodeId));
        var graySection = Assertion.NotNull(Gray(switchNodeId, sl, el, sc, ec,
          node.Expression.GetLocation().GetLineSpan()));
        var lastStatement = SyntaxFactory.BreakStatement();

        var st = new StatementSyntax[] {walkerStatement, graySection, lastStatement};
        var defSection = SyntaxFactory.SwitchSection(new SyntaxList<SwitchLabelSyntax>(defLabel),
          new SyntaxList<StatementSyntax>(st));
        sections.Add(defSection);
      }

      return n.WithSections(new SyntaxList<SwitchSectionSyntax>(sections));
    }
  }
}
