// Stand-in for the vendor platform's SymbolOccurrences: the code elements found by a search.
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Feature.Services.AI.Functions.Symbols
{
  public sealed record SymbolOccurrences(IReadOnlyList<SymbolOccurrence> Occurrences);
}
