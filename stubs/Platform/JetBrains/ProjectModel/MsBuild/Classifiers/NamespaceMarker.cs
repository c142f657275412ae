// Stand-in for the vendor platform's JetBrains.ProjectModel.MsBuild.Classifiers namespace, which files import
// without using one of its types.
namespace JetBrains.ProjectModel.MsBuild.Classifiers
{
  internal static class NamespaceMarker { }
}
