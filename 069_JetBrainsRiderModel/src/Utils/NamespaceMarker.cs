// The JetBrains.Rider.Model.Utils namespace, which files import without using a type of it so far:
// this internal type only makes the namespace exist.
namespace JetBrains.Rider.Model.Utils
{
  internal static class NamespaceMarker
  {
  }
}
