// The vendor platform's namespace of the protocol's common extensions, which files import without using a type of it: this
// internal type only makes the namespace exist.
namespace JetBrains.Rdx.Common
{
  internal static class NamespaceMarker
  {
  }
}
