/*
 * Plans the removal of a property when the edit kind is Delete, and takes one of three paths. If
 * the old value was a property element and the live object has a collection behind that dotted
 * property, it unregisters the collection's names and then clears its items. If the name is a
 * dependency property of the element's type, it unregisters the fragment name and clears the
 * property, which restores its default. Any other property is left alone and gets no actions.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using LanraRio.Wpf.XamlReloader.Comparison;
using LanraRio.Wpf.XamlReloader.Execution.Actions.Names;
using LanraRio.Wpf.XamlReloader.Execution.Actions.Properties;
using LanraRio.Wpf.XamlReloader.Execution.Accessors.Collections;
using LanraRio.Wpf.XamlReloader.Matching;
using LanraRio.Wpf.XamlReloader.Parsing;
using LanraRio.Wpf.XamlReloader.Parsing.Helpers;
using LanraRio.Wpf.XamlReloader.Planning.Operations;
using LanraRio.Wpf.XamlReloader.Utils;
using LanraRio.Wpf.XamlReloader.Utils.Wpf.PropertyLookup;

namespace LanraRio.Wpf.XamlReloader.Planning.Generators.Properties;

[UsedImplicitly]
public class ClearPropertyGenerator : ActionGeneratorBase<UpdatePropertyOp>
{
  public override int Order => 1400;

  protected override bool CanHandle(UpdatePropertyOp operation, PlanContext context) =>
    operation.Edit.Kind == EditKind.Delete;

  protected override IEnumerable<PhasedAction> Plan(UpdatePropertyOp operation, PlanContext context)
  {
    // Removing an attached collection: unregister its names and clear its items
    if (operation.Edit.OldValue is ElementProp &&
        TryResolveAttachedCollection(operation, context) is { } element)
    {
      yield return new PhasedAction.Mutation(
        new UnregisterCollectionNamesAction(operation.TargetKey, element.PropertyName, element.OwnerType));

      yield return new PhasedAction.Mutation(
        new ClearCollectionItemsAction(operation.TargetKey, element.PropertyName, element.OwnerType));

      // Stops here so that an attached collection is not also sent down the clear-property path
      // below.
      yield break;
    }

    var propType = operation.TargetElement.Type.Resolve();
    // attachedNs is null when the element has no such property or the property is not attached.
    var attachedNs = operation.TargetElement.TryGetProperty(operation.Edit.Name)?.AttachedNamespace;

    // If regular property is removed we restore default value by simply clearing it
    if (DependencyPropertyLookup.Safe.TryFind(operation.Edit.Name, propType, attachedNs).Success)
    {
      // The name is unregistered before the property value is cleared.
      yield return new PhasedAction.Mutation(
        new UnregisterFragmentNameAction(operation.TargetKey, operation.Edit.Name, attachedNs));

      yield return new PhasedAction.Mutation(
        new ClearPropertyAction(operation.TargetKey, operation.Edit.Name, attachedNs));
    }
    // Unknown property — remains untouched, can't reset it
  }

  [CanBeNull]
  private static ElementProp TryResolveAttachedCollection(UpdatePropertyOp operation, PlanContext context)
  {
    var xamlProperty = operation.TargetElement.TryGetProperty(operation.Edit.Name);
    // Only the dotted property-element form qualifies; an attribute-form property returns null
    // here.
    if (xamlProperty is not { IsDottedName: true, Value: ElementProp element })
      return null;

    var visual = context.LiveIndex.GetValue(operation.TargetKey);
    // ownerType may be null when the owner type cannot be resolved; it is passed on as-is.
    var ownerType = element.OwnerType.TryResolve();
    var handler = ChildAccessorResolver.TryResolveCollection(visual, element.PropertyName, ownerType);
    // The property element is returned only when an accessor resolves a collection on the live
    // object.
    return handler != null ? element : null;
  }
}
