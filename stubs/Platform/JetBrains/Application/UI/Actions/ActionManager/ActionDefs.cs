// Stand-in for the vendor platform's table of action definitions: the definition of an action by its type.
namespace JetBrains.Application.UI.Actions.ActionManager
{
  [ShellComponent]
  public class ActionDefs
  {
    /// <summary>The id of the loaded action of the type (the action loader's).</summary>
    public string GetActionId<T>() => JetBrains.MelbeTra.Resources.Shell.Shell.Instance
      .GetComponent<JetBrains.Application.UI.ActionsRevised.Loader.IActionDefs>().GetActionId<T>();

    public ActionDef GetActionDef<T>() where T : JetBrains.Application.UI.ActionsRevised.Menu.IExecutableAction => new ActionDef(typeof(T));

    /// <summary>The definition of the action of the id; the table knows actions by their types only, so none.</summary>
    public JetBrains.Application.UI.ActionsRevised.Loader.IActionDefWithId TryGetActionDefById(string actionId) => null;
  }
}
