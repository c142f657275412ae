// Stand-in for the vendor platform's action manager (a host of the IDE's actions).
namespace JetBrains.Application.UI.Actions.ActionManager
{
  [ShellComponent]
  public class ActionManager : IActionManager
  {
  }
}
