// Stand-in for the vendor platform's JetBrains.ProjectModel.Source.ElementsProvider namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.

namespace JetBrains.ProjectModel.Source.ElementsProvider
{
  internal static class NamespaceMarker
  {
  }
}
