// Stand-in for the vendor platform's JetBrains.UI.RichText.HelpControl namespace, which files import without using a
// type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.UI.RichText.HelpControl
{
  internal static class NamespaceMarker
  {
  }
}
