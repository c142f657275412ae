// Stand-in for the vendor platform's GeneratorOptionKind: the kinds of a generate action's options.
namespace JetBrains.MelbeTra.Feature.Services.Generate
{
  public enum GeneratorOptionKind
  {
    Boolean,
    Enum,
    TextBox
  }
}
