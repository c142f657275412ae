// Stand-in for the vendor platform's JetBrains.TextControl.Data namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.

namespace JetBrains.TextControl.Data
{
  internal static class NamespaceMarker
  {
  }
}
