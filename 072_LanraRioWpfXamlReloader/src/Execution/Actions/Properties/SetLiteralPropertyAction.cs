/*
 * Sets a property on a live element from a literal attribute value converted for that property.
 * The target and its dependency property are resolved as for the other property actions. The dirty
 * tracker is consulted first, and a property marked dirty keeps its current value.
 */
using System.Windows;
using LanraRio.Wpf.XamlReloader.Execution.Accessors.Properties;
using LanraRio.Wpf.XamlReloader.Execution.Materialization;
using LanraRio.Wpf.XamlReloader.Matching;
using LanraRio.Wpf.XamlReloader.Parsing;
using LanraRio.Wpf.XamlReloader.Preserving.Tracking;
using LanraRio.Wpf.XamlReloader.Telemetry;
using LanraRio.Wpf.XamlReloader.Utils;

namespace LanraRio.Wpf.XamlReloader.Execution.Actions.Properties;

internal record SetLiteralPropertyAction(
  ElementKey TargetKey,
  string PropertyName,
  string Value,
  XamlNamespace? AttachedNs = null) : IReloadAction
{
  private static readonly ILogger ourLogger = LoggerProvider.Create<SetLiteralPropertyAction>();

  public void Execute(ExecutionContext context)
  {
    var targetInstance = context.Live.GetValue(TargetKey);
    var accessor = DependencyPropertyResolver.Resolve(targetInstance, PropertyName, AttachedNs);

    // For a dirty property the action only logs and returns, so the literal is never materialized.
    if (DirtyPropertyTracker.GetDirtyState(targetInstance, accessor.Property) == DirtyState.Dirty)
    {
      ourLogger.LogDebug($"Skipping dirty property {accessor.Property.Name} on {TargetKey}");
      return;
    }

    // The materializer receives the resolved dependency property, so the string is converted for
    // that property rather than stored as text.
    accessor.SetValue(
      LiteralValueMaterializer.Materialize(Value, accessor.Property));
  }
}
