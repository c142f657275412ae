// Stand-in for the vendor platform's JetBrains.Platform.Util.Extentions namespace, which files import without using a
// type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.Platform.Util.Extentions
{
  internal static class NamespaceMarker
  {
  }
}
