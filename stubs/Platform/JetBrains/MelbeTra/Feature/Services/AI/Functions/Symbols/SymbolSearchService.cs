// Stand-in for the vendor platform's SymbolSearchService: finds the solution's code elements of a kind
// by their names, in the code model.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.AI.Functions.Symbols
{
  [SolutionComponent]
  public class SymbolSearchService
  {
    private readonly ISolution mySolution;

    public SymbolSearchService(ISolution solution) { mySolution = solution; }

    public Task<SymbolSearchResult> SearchSymbols(Lifetime lifetime, CodeEntityKind kind, List<string> queries)
    {
      var found = queries.SelectMany(query => SymbolLookup.ByName(mySolution, kind, query)).Select(pair => new SymbolOccurrence(pair.ClrName)).Distinct().ToList();
      return Task.FromResult(new SymbolSearchResult(new SymbolOccurrences(found),
        found.Count == 0 ? "No symbol named " + string.Join(", ", queries) + " was found" : null));
    }
  }
}
