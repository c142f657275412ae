// Stand-in for the vendor platform's Element: an element of the code by its fully qualified name
// (and the assembly that declares it, if known).

namespace JetBrains.MelbeTra.Feature.Services.Navigation.FqnNavigation
{
  public sealed class Element
  {
    public Element(ElementKind kind, string fqn, string assembly)
    {
      Kind = kind;
      Fqn = fqn;
      Assembly = assembly;
    }

    public ElementKind Kind { get; }
    public string Fqn { get; }
    public string Assembly { get; }
  }
}
