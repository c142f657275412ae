/*
 * Renames a live element's registration in its name scope from OldName to NewName, passing the
 * element as both the scope lookup start and the registered object.
 */
using System.Windows;
using LanraRio.Wpf.XamlReloader.Matching;
using LanraRio.Wpf.XamlReloader.Telemetry;
using LanraRio.Wpf.XamlReloader.Utils;

namespace LanraRio.Wpf.XamlReloader.Execution.Actions.Names;

internal record UpdateNameRegistrationAction(ElementKey TargetKey, string? OldName, string? NewName) : IReloadAction
{
    private static readonly ILogger ourLogger = LoggerProvider.Create<UpdateNameRegistrationAction>();

    public void Execute(ExecutionContext context)
    {
        var element = context.Live.GetValue(TargetKey);

        // A missing name scope is not treated as an error: it is only logged at debug level.
        if (!NameScopeManager.TryUpdateRegistration(element, element, OldName, NewName))
        {
            ourLogger.LogDebug($"No NameScope found for key {TargetKey}");
        }
    }
}
