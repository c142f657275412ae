// Stand-in for the vendor platform's namespace of the NuGet project model's IDE parts, which the
// backend imports; none of its types is used yet.
namespace JetBrains.ProjectModel.NuGet.ProjectModel.Rider
{
  internal static class NamespaceMarker
  {
  }
}
