// Stand-in for the vendor platform's DelegateExecute: the execution by the next handler of an
// action.
namespace JetBrains.Application.UI.Actions
{
  public delegate void DelegateExecute();
}
