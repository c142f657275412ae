// Stand-in for the vendor platform's action manager (a host of the IDE's actions).
namespace JetBrains.Application.UI.Actions.ActionManager
{
  [ShellComponent]
  public class ActionManager : IActionManager
  {
    public ActionManager(JetBrains.Application.Threading.IShellLocks locks) { Locks = locks; }

    public JetBrains.Application.Threading.IShellLocks Locks { get; }
    public ActionDefs Defs { get; } = new ActionDefs();
    public JetBrains.Application.UI.ActionsRevised.Handlers.ActionHandlers Handlers { get; } = new JetBrains.Application.UI.ActionsRevised.Handlers.ActionHandlers();

    /// <summary>Carries out the action of the type on the data context, if it is one that executes.</summary>
    public void ExecuteAction<T>(JetBrains.Application.DataContext.IDataContext context) where T : class
    {
      if (System.Activator.CreateInstance(typeof(T)) is JetBrains.Application.UI.ActionsRevised.Menu.IExecutableAction action)
        action.Execute(context, () => { });
    }
  }
}
