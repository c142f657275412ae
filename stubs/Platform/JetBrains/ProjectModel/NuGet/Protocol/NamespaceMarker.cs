// Stand-in for the vendor platform's JetBrains.ProjectModel.NuGet.Protocol namespace, which files
// import without using a type of it: this internal type only makes the namespace exist.
namespace JetBrains.ProjectModel.NuGet.Protocol
{
  internal static class NamespaceMarker
  {
  }
}
