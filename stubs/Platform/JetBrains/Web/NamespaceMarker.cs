// Stand-in for the vendor platform's JetBrains.Web namespace, which files import without using a
// type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.Web
{
  internal static class NamespaceMarker
  {
  }
}
