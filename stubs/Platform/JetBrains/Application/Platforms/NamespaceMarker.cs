// The vendor platform's namespace of the product's platforms, which files import without using a
// type of it: this internal type only makes the namespace exist.
namespace JetBrains.Application.Platforms
{
  internal static class NamespaceMarker
  {
  }
}
