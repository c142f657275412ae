// Stand-in for the vendor platform's JetBrains.Rdi namespace, which files import without using a
// type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.Rdi
{
  internal static class NamespaceMarker
  {
  }
}
