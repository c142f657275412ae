// Stand-in for the vendor platform's JetBrains.IDE.UI.Options.Specialized namespace, which files import without using a
// type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.IDE.UI.Options.Specialized
{
  internal static class NamespaceMarker
  {
  }
}
