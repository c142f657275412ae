// Stand-in for the vendor platform's SymbolSearchResult: what a search found, and a note where it
// found nothing.
namespace JetBrains.MelbeTra.Feature.Services.AI.Functions.Symbols
{
  public sealed record SymbolSearchResult(SymbolOccurrences Symbols, string Comment);
}
