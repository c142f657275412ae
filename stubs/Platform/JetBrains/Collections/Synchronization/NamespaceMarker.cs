// Stand-in for the vendor platform's JetBrains.Collections.Synchronization namespace, which files import without using a type of it so far:
// this internal type only makes the namespace exist.

namespace JetBrains.Collections.Synchronization
{
  internal static class NamespaceMarker
  {
  }
}
