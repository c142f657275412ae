// Stand-in for the vendor platform's IActionManager: the actions of the shell.
namespace JetBrains.Application.UI.Actions.ActionManager
{
  public interface IActionManager
  {
    /// <summary>The shell's locks, under which the actions run.</summary>
    JetBrains.Application.Threading.IShellLocks Locks { get; }
    /// <summary>The definitions of the actions, by their types.</summary>
    ActionDefs Defs => new ActionDefs();
    /// <summary>The handlers that evaluate the actions.</summary>
    JetBrains.Application.UI.ActionsRevised.Handlers.ActionHandlers Handlers => new JetBrains.Application.UI.ActionsRevised.Handlers.ActionHandlers();
    /// <summary>Runs the action of the type in the context.</summary>
    void ExecuteAction<T>(JetBrains.Application.DataContext.IDataContext context) where T : class;
  }
}
