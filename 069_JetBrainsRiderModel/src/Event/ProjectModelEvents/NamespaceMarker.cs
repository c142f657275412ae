// The JetBrains.Rider.Model.Event.ProjectModelEvents namespace, which a file imports without using a type of it so
// far: this internal type only makes the namespace exist.
namespace JetBrains.Rider.Model.Event.ProjectModelEvents
{
  internal static class NamespaceMarker
  {
  }
}
