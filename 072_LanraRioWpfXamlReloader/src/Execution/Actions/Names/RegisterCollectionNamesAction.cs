using System.Windows;
using LanraRio.Wpf.XamlReloader.Execution.Accessors.Collections;
using LanraRio.Wpf.XamlReloader.Matching;
using LanraRio.Wpf.XamlReloader.Parsing;
using LanraRio.Wpf.XamlReloader.Parsing.Helpers;
using LanraRio.Wpf.XamlReloader.Utils;
using JetBrains.Annotations;

namespace LanraRio.Wpf.XamlReloader.Execution.Actions.Names;

/// <summary>
/// Registers all items in a collection property with the parent's NameScope.
/// TargetKey identifies the element that has the collection property (e.g., BubbleBorder).
/// </summary>
internal record RegisterCollectionNamesAction(
  ElementKey TargetKey,
  string PropertyName,
  [CanBeNull] XamlTypeRef AttachedOwnerType = null
) : IReloadAction {
  /// <summary>
  /// Only items that are framework elements get their names registered; other items in the
  /// collection are ignored.
  /// </summary>
  public void Execute(ExecutionContext context) {
    var element = context.Live.GetValue(TargetKey);
    var ownerType = AttachedOwnerType?.Resolve();

    var accessor = ChildAccessorResolver.ResolveCollection(element, PropertyName, ownerType);
    var items    = accessor.Read();

    foreach (var item in items) {
      // Registration goes through the element that owns the collection, so names become findable
      // from that element's scope.
      if (item is FrameworkElement fe)
        NameScopeManager.RegisterTree(element, fe);
    }
  }
}
