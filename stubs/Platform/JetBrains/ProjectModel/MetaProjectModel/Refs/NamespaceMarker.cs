// Stand-in for the vendor platform's JetBrains.ProjectModel.MetaProjectModel.Refs namespace, which files import without using a
// type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.ProjectModel.MetaProjectModel.Refs
{
  internal static class NamespaceMarker
  {
  }
}
