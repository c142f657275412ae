// The vendor platform's namespace of .NET SDK projects, which files import without using a type of it: this
// internal type only makes the namespace exist.
namespace JetBrains.ProjectModel.DotNetCore
{
  internal static class NamespaceMarker
  {
  }
}
