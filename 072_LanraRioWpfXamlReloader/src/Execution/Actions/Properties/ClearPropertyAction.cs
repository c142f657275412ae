/*
 * Clears a dependency property on a live element found by key. If DirtyPropertyTracker reports the
 * property as dirty, it only logs a debug message and leaves the current value in place.
 */
using LanraRio.Wpf.XamlReloader.Execution.Accessors.Properties;
using LanraRio.Wpf.XamlReloader.Matching;
using LanraRio.Wpf.XamlReloader.Parsing;
using LanraRio.Wpf.XamlReloader.Preserving.Tracking;
using LanraRio.Wpf.XamlReloader.Telemetry;
using LanraRio.Wpf.XamlReloader.Utils;

namespace LanraRio.Wpf.XamlReloader.Execution.Actions.Properties;

internal record ClearPropertyAction(ElementKey TargetKey, string PropertyName, XamlNamespace? AttachedNs = null) : IReloadAction
{
    /// <summary>
    /// One logger is shared by every instance of this record.
    /// </summary>
    private static readonly ILogger ourLogger = LoggerProvider.Create<ClearPropertyAction>();

    /// <inheritdoc />
    public void Execute(ExecutionContext context)
    {
        var runtimeTarget       = context.Live.GetValue(TargetKey);
        var dependencyPropertyAccessor = DependencyPropertyResolver.Resolve(runtimeTarget, PropertyName, AttachedNs);
        var dirtyState                 = DirtyPropertyTracker.GetDirtyState(runtimeTarget, dependencyPropertyAccessor.Property);
        // Only DirtyState.Dirty skips the clear. Any other state falls through to ClearValue, and
        // the early return means nothing is reset for a dirty property.
        if (dirtyState == DirtyState.Dirty)
        {
            ourLogger.LogDebug($"Skipping dirty property {dependencyPropertyAccessor.Property.Name} on {TargetKey}");
            return;
        }
        
        dependencyPropertyAccessor.ClearValue();
    }
}
