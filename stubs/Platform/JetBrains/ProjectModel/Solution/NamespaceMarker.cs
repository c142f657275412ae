// Stand-in for the vendor platform's JetBrains.ProjectModel.Solution namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.ProjectModel.Solution
{
  internal static class NamespaceMarker
  {
  }
}
