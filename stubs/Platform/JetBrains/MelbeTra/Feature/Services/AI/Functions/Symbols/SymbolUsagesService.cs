// Stand-in for the vendor platform's SymbolUsagesService: the references of the code elements named by
// their CLR names, found by the code model's finder, each with its file and the text of its line.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.ChatContexts.Usages;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.AI.Functions.Symbols
{
  [SolutionComponent]
  public class SymbolUsagesService
  {
    private readonly ISolution mySolution;

    public SymbolUsagesService(ISolution solution) { mySolution = solution; }

    public Task<SymbolUsagesResult> FindUsages(Lifetime lifetime, IReadOnlyList<string> clrNames)
    {
      var elements = clrNames.SelectMany(name => SymbolLookup.ByClrName(mySolution, name)).ToList();
      if (elements.Count == 0)
        return Task.FromResult(new SymbolUsagesResult(new SymbolUsages(null, "No symbol named " + string.Join(", ", clrNames) + " was found")));
      var finder = mySolution.GetPsiServices().Finder;
      var usages = elements.SelectMany(finder.FindAllReferences).Select(reference =>
      {
        var range = reference.GetTreeNode().GetDocumentRange();
        var text = range.Document.GetText();
        var start = text.LastIndexOf('\n', System.Math.Max(range.TextRange.StartOffset - 1, 0)) + 1;
        var end = text.IndexOf('\n', range.TextRange.StartOffset);
        return new SymbolUsageOccurrence(reference.GetTreeNode().GetSourceFile()?.GetLocation().FullPath,
          text.Substring(start, (end < 0 ? text.Length : end) - start).TrimEnd('\r'));
      }).ToList();
      return Task.FromResult(new SymbolUsagesResult(new SymbolUsages(usages, null)));
    }
  }
}
