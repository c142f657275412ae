// Stand-in for the vendor platform's JetBrains.Platform.RdFramework.Util namespace, which files
// import without using a type of it: this internal type only makes the namespace exist.
namespace JetBrains.Platform.RdFramework.Util
{
  internal static class NamespaceMarker
  {
  }
}
