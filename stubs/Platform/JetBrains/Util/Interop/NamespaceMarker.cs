// Stand-in for the vendor platform's JetBrains.Util.Interop namespace, which files import without
// using a type of it: this internal type only makes the namespace exist.
namespace JetBrains.Util.Interop
{
  internal static class NamespaceMarker
  {
  }
}
