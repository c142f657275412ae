// Stand-in for the vendor platform's JetBrains.Build.Artifacts namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.

namespace JetBrains.Build.Artifacts
{
  internal static class NamespaceMarker
  {
  }
}
