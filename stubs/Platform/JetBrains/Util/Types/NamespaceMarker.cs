// Stand-in for the vendor platform's JetBrains.Util.Types namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.Util.Types
{
  internal static class NamespaceMarker
  {
  }
}
