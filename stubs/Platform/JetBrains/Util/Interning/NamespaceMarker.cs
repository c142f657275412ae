// The vendor platform's namespace of string interning, which files import without using a type of it: this
// internal type only makes the namespace exist.
namespace JetBrains.Util.Interning
{
  internal static class NamespaceMarker
  {
  }
}
