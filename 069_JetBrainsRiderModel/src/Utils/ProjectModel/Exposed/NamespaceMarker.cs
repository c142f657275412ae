// The JetBrains.Rider.Model.ProjectModel.Exposed namespace, which files import without using a type of it so far:
// this internal type only makes the namespace exist.
namespace JetBrains.Rider.Model.ProjectModel.Exposed
{
  internal static class NamespaceMarker
  {
  }
}
