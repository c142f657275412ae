/*
 * Replaces a property on a live element with a binding built from element-syntax XAML. The target
 * is looked up by its key, and its dependency property is resolved, as an attached property when a
 * namespace is given. The binding is then materialized and applied.
 */
using System.Windows;
using LanraRio.Wpf.XamlReloader.Execution.Accessors.Properties;
using LanraRio.Wpf.XamlReloader.Execution.Materialization;
using LanraRio.Wpf.XamlReloader.Matching;
using LanraRio.Wpf.XamlReloader.Parsing;
using LanraRio.Wpf.XamlReloader.Utils;

namespace LanraRio.Wpf.XamlReloader.Execution.Actions.Properties;

internal record SetBindingElementPropertyAction(
  ElementKey TargetKey,
  string PropertyName,
  string Xaml,
  XamlNamespace? AttachedNs = null)
  : IReloadAction
{
  public void Execute(ExecutionContext context)
  {
    var targetInstance = context.Live.GetValue(TargetKey);

    var accessor = DependencyPropertyResolver.Resolve(targetInstance, PropertyName, AttachedNs);
    var info = BindingMaterializer.MaterializeBinding(Xaml);

    accessor.ApplyBinding(info, null, true);
    // Registration runs only after ApplyBinding returns, so a binding that failed to apply is
    // never registered with the origin tracker.
    XamlOriginTracker.Register(info.Binding);
  }
}
