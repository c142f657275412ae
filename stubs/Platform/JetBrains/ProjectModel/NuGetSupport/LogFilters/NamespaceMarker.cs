// Stand-in for the vendor platform's JetBrains.ProjectModel.NuGetSupport.LogFilters namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.ProjectModel.NuGetSupport.LogFilters
{
  internal static class NamespaceMarker
  {
  }
}
