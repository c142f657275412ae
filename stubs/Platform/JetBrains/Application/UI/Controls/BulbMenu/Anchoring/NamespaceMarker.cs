// Stand-in for the vendor platform's JetBrains.Application.UI.Controls.BulbMenu.Anchoring namespace, which files import without using a type of it so far:
// this internal type only makes the namespace exist.

namespace JetBrains.Application.UI.Controls.BulbMenu.Anchoring
{
  internal static class NamespaceMarker
  {
  }
}
