// Stand-in for the vendor platform's DelegateUpdate: the update of the next handler of an action.
namespace JetBrains.Application.UI.Actions
{
  public delegate bool DelegateUpdate();
}
