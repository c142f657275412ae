// Stand-in for the vendor platform's namespace of the bulb menus' item sources, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.Application.UI.Controls.BulbMenu.ItemsSources
{
  internal static class NamespaceMarker
  {
  }
}
