// Stand-in for the vendor platform's JetBrains.Application.UI.Controls.PopupWindow namespace, which files import without using a type of it so far:
// this internal type only makes the namespace exist.

namespace JetBrains.Application.UI.Controls.PopupWindow
{
  internal static class NamespaceMarker
  {
  }
}
