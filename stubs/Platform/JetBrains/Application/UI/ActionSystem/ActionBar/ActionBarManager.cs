// Stand-in for the vendor platform's ActionBarManager: the IDE's toolbars (a plain host: the IDE draws it).
using JetBrains.Application;

namespace JetBrains.Application.UI.ActionSystem.ActionBar
{
  [ShellComponent]
  public class ActionBarManager : IActionBarManager
  {
  }
}
