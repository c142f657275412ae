// Stand-in for the vendor platform's JetBrains.DocumentManagers.impl namespace, which files import without using a
// type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.DocumentManagers.impl
{
  internal static class NamespaceMarker
  {
  }
}
