// Stand-in for the vendor platform's JetBrains.Util.Util namespace, which generated model files
// import without using a type of it: this internal type only makes the namespace exist.
namespace JetBrains.Util.Util
{
  internal static class NamespaceMarker
  {
  }
}
