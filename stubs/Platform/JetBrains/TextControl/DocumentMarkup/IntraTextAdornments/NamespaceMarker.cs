// Stand-in for the vendor platform's JetBrains.TextControl.DocumentMarkup.IntraTextAdornments namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.TextControl.DocumentMarkup.IntraTextAdornments
{
  internal static class NamespaceMarker
  {
  }
}
