// Stand-in for the vendor platform's IActionDefs: the action loader's ids of actions, by their types.
namespace JetBrains.Application.UI.ActionsRevised.Loader
{
  public interface IActionDefs
  {
    string GetActionId<T>();

    /// <summary>The definition of the loaded action of the type: its id, text and icon.</summary>
    IActionDefWithId GetActionDef<T>();
  }
}
