// The vendor platform's namespace of popup menus, which files of the product import without using a
// type of it: this internal type only makes the namespace exist.
namespace JetBrains.Application.UI.PopupMenu
{
  internal static class NamespaceMarker
  {
  }
}
