/*
 * Clears a property on a live element by setting it to null. The target is found by key, and the
 * dependency property is resolved, as attached when a namespace is given. Like the literal action,
 * it leaves any property the dirty tracker marks as dirty untouched.
 */
using LanraRio.Wpf.XamlReloader.Execution.Accessors.Properties;
using LanraRio.Wpf.XamlReloader.Matching;
using LanraRio.Wpf.XamlReloader.Parsing;
using LanraRio.Wpf.XamlReloader.Preserving.Tracking;
using LanraRio.Wpf.XamlReloader.Telemetry;
using LanraRio.Wpf.XamlReloader.Utils;

namespace LanraRio.Wpf.XamlReloader.Execution.Actions.Properties;

internal record SetNullPropertyAction(
  ElementKey TargetKey,
  string PropertyName,
  XamlNamespace? AttachedNs = null)
  : IReloadAction
{
  private static readonly ILogger ourLogger = LoggerProvider.Create<SetNullPropertyAction>();
  public void Execute(ExecutionContext context)
  {
    var targetInstance = context.Live.GetValue(TargetKey);

    var accessor = DependencyPropertyResolver.Resolve(targetInstance, PropertyName, AttachedNs);
    // A dirty property is logged and skipped, so its current value is not overwritten with null.
    if (DirtyPropertyTracker.GetDirtyState(targetInstance, accessor.Property) == DirtyState.Dirty)
    {
      ourLogger.LogDebug($"Skipping dirty property {accessor.Property.Name} on {TargetKey}");
      return;
    }

    // Null is passed straight to the accessor; no conversion or materialization step is involved.
    accessor.SetValue(null);
  }
}
