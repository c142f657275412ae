// Stand-in for the vendor platform's EscapeActionHandlerBase: a handler of the Escape key that acts
// where it is available (the IDE's keyboard is a host; nothing presses the key here).
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions.ActionManager;

namespace JetBrains.Application.UI.ActionsRevised.Handlers
{
  public abstract class EscapeActionHandlerBase
  {
    protected EscapeActionHandlerBase(IActionManager actionManager)
    {
      ActionManager = actionManager;
    }

    protected IActionManager ActionManager { get; }

    protected abstract bool IsAvailable(IDataContext dataContext);

    protected abstract void Execute(IDataContext dataContext);
  }
}
