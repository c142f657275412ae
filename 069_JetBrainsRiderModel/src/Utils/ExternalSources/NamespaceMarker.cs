// The JetBrains.Rider.Model.ExternalSources namespace, which files import without using a type of it so far:
// this internal type only makes the namespace exist.
namespace JetBrains.Rider.Model.ExternalSources
{
  internal static class NamespaceMarker
  {
  }
}
