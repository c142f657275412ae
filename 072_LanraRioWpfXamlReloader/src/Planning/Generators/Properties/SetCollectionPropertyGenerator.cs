/*
 * Rebuilds a collection property that is written as a property element with at least one child. On
 * an Update edit it first unregisters names and clears the existing items. It then adds one item
 * per child, as serialized XML, in document order. It finishes with one Register-phase action that
 * registers the collection's names.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Xml.Linq;
using JetBrains.Annotations;
using LanraRio.Wpf.XamlReloader.Comparison;
using LanraRio.Wpf.XamlReloader.Execution.Actions.Names;
using LanraRio.Wpf.XamlReloader.Execution.Actions.Properties;
using LanraRio.Wpf.XamlReloader.Matching;
using LanraRio.Wpf.XamlReloader.Parsing;
using LanraRio.Wpf.XamlReloader.Parsing.Helpers;
using LanraRio.Wpf.XamlReloader.Planning.Operations;
using LanraRio.Wpf.XamlReloader.Utils;
using LanraRio.Wpf.XamlReloader.Utils.Xaml;

namespace LanraRio.Wpf.XamlReloader.Planning.Generators.Properties;

[UsedImplicitly]
public class SetCollectionPropertyGenerator : ActionGeneratorBase<UpdatePropertyOp>
{
  public override int Order => 1100;

  protected override bool CanHandle(UpdatePropertyOp operation, PlanContext context)
  {
    if (operation.Edit.NewValue is not ElementProp element)
      return false;

    // An empty property element is not handled here.
    if (element.Children.Length == 0)
      return false;

    // Owning type may be unresolvable (missing x:Class etc)
    if (operation.TargetElement.Type.TryResolve() is not { } targetType)
      return false;

    var ownerType = element.OwnerType.TryResolve();
    return targetType.IsCollectionProperty(element.PropertyName, ownerType);
  }

  protected override IEnumerable<PhasedAction> Plan(UpdatePropertyOp operation, PlanContext context)
  {
    var element = (ElementProp)operation.Edit.NewValue;

    // An existing collection is cleared before its new items are added
    if (operation.Edit.Kind == EditKind.Update)
    {
      var visual = context.LiveIndex.GetValue(operation.TargetKey);
      var isAlwaysXaml = IsAlwaysXamlOnlyCollection(visual, element.PropertyName);

      // Either the plain or the Xaml-specific variant is used, chosen by
      // IsAlwaysXamlOnlyCollection.
      yield return new PhasedAction.Mutation(isAlwaysXaml
        ? new UnregisterCollectionNamesAction(operation.TargetKey, element.PropertyName, element.OwnerType)
        : new UnregisterXamlCollectionNamesAction(operation.TargetKey, element.PropertyName, element.OwnerType));

      yield return new PhasedAction.Mutation(isAlwaysXaml
        ? new ClearCollectionItemsAction(operation.TargetKey, element.PropertyName, element.OwnerType)
        : new ClearXamlCollectionItemsAction(operation.TargetKey, element.PropertyName, element.OwnerType));
    }

    foreach (var xChild in element.Children)
    {
      var xml = xChild.Source.CloneWithAncestorNamespaces().ToString(SaveOptions.DisableFormatting);

      yield return new PhasedAction.Mutation(
        new AddCollectionItemAction(operation.TargetKey, element.PropertyName, xml, element.OwnerType));
    }

    // Registration comes after every item has been added.
    yield return new PhasedAction.Register(
      new RegisterCollectionNamesAction(operation.TargetKey, element.PropertyName, element.OwnerType));
  }

  /// <summary>
  /// &amp;&amp; binds tighter than ||, and `is TextBlock or Span or Paragraph` is a single pattern.
  /// For example, GroupStyle on a ListBox is true because ListBox derives from ItemsControl, and
  /// Inlines on a Button is false.
  /// </summary>
  private static bool IsAlwaysXamlOnlyCollection(object target, string propertyName) =>
    propertyName == "Inlines" && target is TextBlock or Span or Paragraph ||
    propertyName == "GroupStyle" && target is ItemsControl;
}
