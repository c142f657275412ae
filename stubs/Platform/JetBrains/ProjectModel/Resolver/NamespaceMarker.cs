// Stand-in for the vendor platform's JetBrains.ProjectModel.Resolver namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.ProjectModel.Resolver
{
  internal static class NamespaceMarker
  {
  }
}
