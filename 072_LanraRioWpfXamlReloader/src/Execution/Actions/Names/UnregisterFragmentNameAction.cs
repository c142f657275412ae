/*
 * Reverses fragment registration by reading a dependency property on the live target and removing
 * the value's name tree from the target's name scope when that value is a FrameworkElement.
 */
using LanraRio.Wpf.XamlReloader.Execution.Accessors.Properties;
using LanraRio.Wpf.XamlReloader.Matching;
using LanraRio.Wpf.XamlReloader.Parsing;
using LanraRio.Wpf.XamlReloader.Utils;

namespace LanraRio.Wpf.XamlReloader.Execution.Actions.Names;

internal record UnregisterFragmentNameAction(
  ElementKey TargetKey,
  string PropertyName,
  XamlNamespace? AttachedNs = null)
  : IReloadAction
{
  public void Execute(ExecutionContext context)
  {
    var target = context.Live.GetValue(TargetKey);

    var candidate = DependencyPropertyResolver
      .Resolve(target, PropertyName, AttachedNs)
      .GetValue();
    // A null or non-element value leaves the scope unchanged.
    if (candidate is not System.Windows.FrameworkElement f)
      return;

    NameScopeManager.UnregisterTree(target, f);
  }
}
