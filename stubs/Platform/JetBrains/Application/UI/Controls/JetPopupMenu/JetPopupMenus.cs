// Stand-in for the vendor platform's JetPopupMenus: the popup menus of the shell (a host of the IDE's
// menus).
namespace JetBrains.Application.UI.Controls.JetPopupMenu
{
  [ShellComponent]
  public class JetPopupMenus
  {
  }
}
