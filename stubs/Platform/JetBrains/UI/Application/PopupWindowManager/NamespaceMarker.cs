// Stand-in for the vendor platform's JetBrains.UI.Application.PopupWindowManager namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.UI.Application.PopupWindowManager
{
  internal static class NamespaceMarker
  {
  }
}
