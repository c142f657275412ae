// Stand-in for the vendor platform's IActionBarManager: the IDE's toolbars.

namespace JetBrains.Application.UI.ActionSystem.ActionBar
{
  public interface IActionBarManager
  {
  }
}
