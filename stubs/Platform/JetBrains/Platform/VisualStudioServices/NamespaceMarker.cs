// Stand-in for the vendor platform's JetBrains.Platform.VisualStudioServices namespace, which files
// import without using a type of it so far: this internal type only makes the namespace exist.

namespace JetBrains.Platform.VisualStudioServices
{
  internal static class NamespaceMarker
  {
  }
}
