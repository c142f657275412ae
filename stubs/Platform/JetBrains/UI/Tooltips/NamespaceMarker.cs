// Stand-in for the vendor platform's JetBrains.UI.Tooltips namespace, which files import without using a
// type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.UI.Tooltips
{
  internal static class NamespaceMarker
  {
  }
}
