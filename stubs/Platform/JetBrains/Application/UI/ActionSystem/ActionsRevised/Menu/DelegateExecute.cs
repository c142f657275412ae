// Stand-in for the vendor platform's DelegateExecute: the next handler's execution of an action.
namespace JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu
{
  public delegate void DelegateExecute();
}
