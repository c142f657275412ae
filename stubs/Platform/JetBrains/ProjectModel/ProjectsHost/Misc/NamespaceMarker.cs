// Stand-in for the vendor platform's JetBrains.ProjectModel.ProjectsHost.Misc namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.ProjectModel.ProjectsHost.Misc
{
  internal static class NamespaceMarker
  {
  }
}
