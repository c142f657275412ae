/*
 * Runs reload actions in collection order against one shared execution context, and isolates
 * failures so that one action's exception does not stop the rest.
 */
using LanraRio.Wpf.XamlReloader.Execution.Actions;
using LanraRio.Wpf.XamlReloader.Telemetry;

namespace LanraRio.Wpf.XamlReloader.Execution;

internal class ReloadExecutor
{
    private static readonly ILogger ourLogger = LoggerProvider.Create<ReloadExecutor>();

    public void Execute(ICollection<IReloadAction> actions, ExecutionContext context)
    {
        if (actions.Count == 0)
        {
            ourLogger.LogDebug("No actions to execute");
            return;
        }

        foreach (IReloadAction action in actions)
        {
            try
            {
                action.Execute(context);
            }
            catch (Exception ex)
            {
                string message = $"Action {action.GetType().Name} failed";
                ourLogger.LogError(message, ex);
                // The failure is recorded together with the action and is not rethrown, so the
                // remaining actions still run.
                context.Problems.Add(message, ex, action);
            }
        }
    }
}
