// Stand-in for the vendor platform's JetBrains.Application.UI.Windows namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.

namespace JetBrains.Application.UI.Windows
{
  internal static class NamespaceMarker
  {
  }
}
