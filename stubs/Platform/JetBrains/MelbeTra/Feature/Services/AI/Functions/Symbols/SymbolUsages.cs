// Stand-in for the vendor platform's SymbolUsages: the usages found of code elements, or a note
// where there is no element to look for.
using System.Collections.Generic;
using JetBrains.MelbeTra.Feature.Services.ChatContexts.Usages;

namespace JetBrains.MelbeTra.Feature.Services.AI.Functions.Symbols
{
  public sealed record SymbolUsages(IReadOnlyList<SymbolUsageOccurrence> Occurrences, string Comment);
}
