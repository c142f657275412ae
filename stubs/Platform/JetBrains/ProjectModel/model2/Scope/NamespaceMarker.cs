// Stand-in for the vendor platform's JetBrains.ProjectModel.model2.Scope namespace, which files
// import without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.ProjectModel.model2.Scope
{
  internal static class NamespaceMarker
  {
  }
}
