// The vendor platform's namespace of the assembly and package references' implementation, which
// files import without using a type of it: this internal type only makes the namespace exist.
namespace JetBrains.ProjectModel.Assemblies.Impl
{
  internal static class NamespaceMarker
  {
  }
}
