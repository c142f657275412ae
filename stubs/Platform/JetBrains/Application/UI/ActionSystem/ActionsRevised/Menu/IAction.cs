// Stand-in for the vendor platform's IAction: an action of the IDE's menus.
namespace JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu
{
  public interface IAction
  {
  }
}
