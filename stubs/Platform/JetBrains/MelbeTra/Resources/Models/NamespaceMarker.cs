// Stand-in for the vendor platform's JetBrains.MelbeTra.Resources.Models namespace, which files import without using a type of it so far:
// this internal type only makes the namespace exist.

namespace JetBrains.MelbeTra.Resources.Models
{
  internal static class NamespaceMarker
  {
  }
}
