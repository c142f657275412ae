// The vendor platform's namespace of the NuGet support's package sources, which files import
// without using a type of it: this internal type only makes the namespace exist.
namespace JetBrains.ProjectModel.NuGet.Sources
{
  internal static class NamespaceMarker
  {
  }
}
