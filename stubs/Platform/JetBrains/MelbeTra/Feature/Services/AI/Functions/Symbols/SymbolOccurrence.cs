// Stand-in for the vendor platform's SymbolOccurrence: a code element found by name, by its CLR name.
namespace JetBrains.MelbeTra.Feature.Services.AI.Functions.Symbols
{
  public sealed record SymbolOccurrence(string CLRName);
}
