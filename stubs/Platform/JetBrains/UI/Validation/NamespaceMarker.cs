// Stand-in for the vendor platform's JetBrains.UI.Validation namespace, which files import without using a
// type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.UI.Validation
{
  internal static class NamespaceMarker
  {
  }
}
