/*
 * Reads the items of a collection property on a live element, which may be an attached property
 * when an owner type is given, and unregisters the name tree of each FrameworkElement item from
 * the target's name scope.
 */
using JetBrains.Annotations;
using LanraRio.Wpf.XamlReloader.Execution.Accessors.Collections;
using LanraRio.Wpf.XamlReloader.Matching;
using LanraRio.Wpf.XamlReloader.Parsing;
using LanraRio.Wpf.XamlReloader.Parsing.Helpers;
using LanraRio.Wpf.XamlReloader.Utils;

namespace LanraRio.Wpf.XamlReloader.Execution.Actions.Names;

internal record UnregisterCollectionNamesAction(
  ElementKey TargetKey,
  string PropertyName,
  [CanBeNull] XamlTypeRef AttachedOwnerType = null)
  : IReloadAction
{
  public void Execute(ExecutionContext context)
  {
    var target = context.Live.GetValue(TargetKey);
    var children = ChildAccessorResolver.ResolveCollection(target, PropertyName, AttachedOwnerType
      ?.Resolve())
      .Read();
    foreach (var child in children)
    {
      // Items that are not FrameworkElements are skipped without error.
      if (child is not System.Windows.FrameworkElement el)
        continue;

      NameScopeManager.UnregisterTree(target, el);
    }
  }
}
