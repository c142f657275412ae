// Stand-in for the vendor platform's JetBrains.ProjectModel.NuGetPackageManagement namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.ProjectModel.NuGetPackageManagement
{
  internal static class NamespaceMarker
  {
  }
}
