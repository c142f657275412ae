// Stand-in for the vendor platform's BulbMenuComponent: shows the menu of a bulb (the actions of a
// highlighting) in an editor (a host of the IDE's menu).
using JetBrains.Application;

namespace JetBrains.Application.UI.Controls.GotoByName
{
  [ShellComponent]
  public class BulbMenuComponent
  {
  }
}
