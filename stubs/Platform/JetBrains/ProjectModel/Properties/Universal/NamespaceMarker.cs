// Stand-in for the vendor platform's JetBrains.ProjectModel.Properties.Universal namespace, which
// files import without using a type of it: this internal type only makes the namespace exist.
namespace JetBrains.ProjectModel.Properties.Universal
{
  internal static class NamespaceMarker
  {
  }
}
