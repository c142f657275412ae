// Stand-in for the vendor platform's JetBrains.Rd.Reflection namespace, which files import without using a
// type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.Rd.Reflection
{
  internal static class NamespaceMarker
  {
  }
}
