// Stand-in for the vendor platform's DelegateUpdate: the next handler's update of an action.
namespace JetBrains.Application.UI.ActionsRevised.Menu
{
  public delegate bool DelegateUpdate();
}
