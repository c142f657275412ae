// Stand-in for the vendor platform's JetBrains.ProjectModel.Build namespace, which files
// import without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.ProjectModel.Build
{
  internal static class NamespaceMarker
  {
  }
}
