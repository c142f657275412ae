// Stand-in for the vendor platform's JetBrains.MelbeTra.Psi.Razor.Impl.Parsing.SecondaryLexers namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.MelbeTra.Psi.Razor.Impl.Parsing.SecondaryLexers
{
  internal static class NamespaceMarker
  {
  }
}
