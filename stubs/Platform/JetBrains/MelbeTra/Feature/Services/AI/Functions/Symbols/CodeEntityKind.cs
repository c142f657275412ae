// Stand-in for the vendor platform's CodeEntityKind: the kind of code element that the AI assistant's
// symbol functions look for (ALL is the other name of All that callers use).
namespace JetBrains.MelbeTra.Feature.Services.AI.Functions.Symbols
{
  public enum CodeEntityKind
  {
    All,
    Method,
    Property,
    ALL = All
  }
}
