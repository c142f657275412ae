// The JetBrains.Rider.Model.ProjectModel namespace, which files import without using a type of it so far:
// this internal type only makes the namespace exist.
namespace JetBrains.Rider.Model.ProjectModel
{
  internal static class NamespaceMarker
  {
  }
}
