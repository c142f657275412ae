// Stand-in for the vendor platform's SymbolCodeResult: what the code of code elements gave.
namespace JetBrains.MelbeTra.Feature.Services.AI.Functions.Symbols
{
  public sealed record SymbolCodeResult(CodeFragmentsResult CodeFragments);
}
