// Stand-in for the vendor platform's JetBrains.Platform.MsBuildHost.Utils namespace, which files
// import without using a type of it: this internal type only makes the namespace exist.
namespace JetBrains.Platform.MsBuildHost.Utils
{
  internal static class NamespaceMarker
  {
  }
}
