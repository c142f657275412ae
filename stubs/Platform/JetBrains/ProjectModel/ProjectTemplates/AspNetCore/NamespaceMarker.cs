// Stand-in for the vendor platform's JetBrains.ProjectModel.ProjectTemplates.AspNetCore namespace, which files
// import without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.ProjectModel.ProjectTemplates.AspNetCore
{
  internal static class NamespaceMarker
  {
  }
}
