// Stand-in for the vendor platform's JetBrains.TextControl.Markup namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.TextControl.Markup
{
  internal static class NamespaceMarker
  {
  }
}
