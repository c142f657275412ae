// Stand-in for the vendor platform's IActionDefs: the action loader's ids of actions, by their types.
namespace JetBrains.Application.UI.ActionsRevised.Loader
{
  public interface IActionDefs
  {
    string GetActionId<T>();
  }
}
