/*
 * Menu action that hands its work to the solution-level trace component. Update enables the action
 * only when that component can be resolved from the data context and reports itself available, and
 * Execute runs the component.
 */
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.Rider.Backend.Resources;
using JetBrains.MelbeTra.Feature.Services.Actions;
using JetBrains.Util.Special;

namespace JetBrains.Rider.Backend.Features.Loggers;

[Action(typeof(Strings), "LoggerTraceUntraceThisActionText")]
public class RiderLoggerTraceThisAction : IExecutableAction
{
  public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
  {
    // TryGetComponent is used so a missing component disables the action instead of failing.
    var component = context.TryGetComponent<RiderLoggerTraceThisComponent>();
    return component != null && component.IsAvailable(context);
  }

  public void Execute(IDataContext context, DelegateExecute nextExecute)
  {
    context.GetComponent<RiderLoggerTraceThisComponent>().WithNotNull(x => x.Execute(context));
  }

  public IActionRequirement GetRequirement(IDataContext dataContext)
  {
    // Ties the action to the PSI file that is current in the data context.
    return CurrentPsiFileRequirement.FromDataContext(dataContext);
  }
}
