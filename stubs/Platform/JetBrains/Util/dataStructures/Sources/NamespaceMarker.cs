// Stand-in for the vendor platform's JetBrains.Util.dataStructures.Sources namespace, which the files
// import without using a type of it: this internal type only makes the namespace exist.
namespace JetBrains.Util.dataStructures.Sources
{
  internal static class NamespaceMarker
  {
  }
}
