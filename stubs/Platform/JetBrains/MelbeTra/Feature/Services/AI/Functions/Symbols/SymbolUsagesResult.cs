// Stand-in for the vendor platform's SymbolUsagesResult: what a search of usages gave.
namespace JetBrains.MelbeTra.Feature.Services.AI.Functions.Symbols
{
  public sealed record SymbolUsagesResult(SymbolUsages Result);
}
