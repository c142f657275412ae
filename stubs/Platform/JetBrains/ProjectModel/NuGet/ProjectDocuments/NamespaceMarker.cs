// The vendor platform's namespace of the NuGet documents of projects, which files import without
// using a type of it: this internal type only makes the namespace exist.
namespace JetBrains.ProjectModel.NuGet.ProjectDocuments
{
  internal static class NamespaceMarker
  {
  }
}
