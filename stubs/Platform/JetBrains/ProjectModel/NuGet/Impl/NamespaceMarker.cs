// The vendor platform's namespace of the NuGet support's implementation, which files import without using a type of it: this
// internal type only makes the namespace exist.
namespace JetBrains.ProjectModel.NuGet.Impl
{
  internal static class NamespaceMarker
  {
  }
}
