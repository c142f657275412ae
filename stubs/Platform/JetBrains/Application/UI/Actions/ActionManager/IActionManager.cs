// Stand-in for the vendor platform's IActionManager: the actions of the shell.
namespace JetBrains.Application.UI.Actions.ActionManager
{
  public interface IActionManager
  {
  }
}
