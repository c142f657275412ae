// Stand-in for the vendor platform's JetBrains.Util.dataStructures namespace, which generated
// model files import without using a type of it: this internal type only makes the namespace exist.
namespace JetBrains.Util.dataStructures
{
  internal static class NamespaceMarker
  {
  }
}
