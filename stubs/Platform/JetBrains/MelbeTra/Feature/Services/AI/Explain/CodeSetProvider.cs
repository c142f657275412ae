// Stand-in for the vendor platform's code set provider, the solution's ICodeSetProvider: a range's code
// is its text, or that of the member that holds it when the options inspect it, with the options' marks
// around the range; ranges whose code no longer fits the tokens left are dropped.
using System.Collections.Generic;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.AI.Explain
{
  [SolutionComponent]
  public class CodeSetProvider : ICodeSetProvider
  {
    public IList<CodeSet> GetCode(IEnumerable<CodeRange> ranges, CodeProviderOptions options)
    {
      var codeSets = new List<CodeSet>();
      var tokensLeft = options.MaxCost;
      foreach (var range in ranges)
      {
        var start = range.Start.GetDocumentRange().TextRange.StartOffset;
        var end = range.End.GetDocumentRange().TextRange.EndOffset;
        var holder = (options.EdgeDirections & EdgeDirection.Inspect) != 0 ? range.Start.GetContainingNode<ITypeMemberDeclaration>() : null;
        var holderRange = holder?.GetDocumentRange().TextRange;
        var text = range.Start.GetDocumentRange().Document.GetText();
        var from = holderRange?.StartOffset ?? start;
        var to = holderRange?.EndOffset ?? end;
        if (end < start || start < from || to < end) continue;
        var code = text.Substring(from, start - from) + options.StartSnippetMark + text.Substring(start, end - start) + options.EndSnippetMark + text.Substring(end, to - end);
        var cost = options.TokenCounter.Count(code);
        if (cost > tokensLeft) continue;
        tokensLeft -= cost;
        codeSets.Add(new CodeSet(range.Start.GetSourceFile(), code));
      }
      return codeSets;
    }
  }
}
