// Stand-in for the vendor platform's SubmenuBehavior: whether a submenu's header runs its first item
// or only opens the submenu.
namespace JetBrains.Application.UI.ActionsRevised.Menu
{
  public enum SubmenuBehavior
  {
    Static,
    Executable
  }
}
