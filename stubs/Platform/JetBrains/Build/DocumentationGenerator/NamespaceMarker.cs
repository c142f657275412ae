// Stand-in for the vendor platform's JetBrains.Build.DocumentationGenerator namespace, which files import without using a type of
// it: this internal type only makes the namespace exist.

namespace JetBrains.Build.DocumentationGenerator
{
  internal static class NamespaceMarker
  {
  }
}
