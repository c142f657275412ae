// The JetBrains.Rider.Model.Extensions namespace, which files import without using a type of it so far:
// this internal type only makes the namespace exist.
namespace JetBrains.Rider.Model.Extensions
{
  internal static class NamespaceMarker
  {
  }
}
