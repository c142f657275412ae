// Stand-in for the vendor platform's DelegateExecute: the next handler's execution of an action.
namespace JetBrains.Application.UI.ActionsRevised.Menu
{
  public delegate void DelegateExecute();
}
