/*
 * An action that shows context help when the help manager can serve the current data context, and
 * otherwise hands update and execution to the next handler in the chain. It also ties the action
 * to a requirement built from the data context.
 */
using JetBrains.Application.Help;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.IDE.UI;
using JetBrains.Rider.Backend.Resources;
using JetBrains.MelbeTra.Feature.Services.Actions;
using JetBrains.TextControl;

namespace JetBrains.Rider.Backend.Features.OnlineHelp
{
  [Action(typeof(Strings), nameof(Strings.RiderOnlineHelpActionText))]
  public class RiderOnlineHelpAction : IExecutableAction, IActionWithExecuteRequirement
  {
    public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
    {
      // The action is available whenever the help manager can handle this context; otherwise the
      // next handler decides.
      if (context.GetComponent<ContextHelpActionManager>().IsAvailable(context)) return true;
      return nextUpdate();
    }

    public void Execute(IDataContext context, DelegateExecute nextExecute)
    {
      // Show returns false when no help was shown, so the next handler gets a chance to run.
      if (!context.GetComponent<ContextHelpActionManager>().Show(context))
        nextExecute();
    }

    public IActionRequirement GetRequirement(IDataContext dataContext)
    {
      return CurrentPsiFileRequirementNoCaches.FromDataContext(dataContext);
    }
  }
}
