/*
 * Replaces the whole ResourceDictionary of a Resources-kind property and keeps EventSetter
 * handlers in step with it. Plan picks the path by edit kind: a delete yields a Mutation with no
 * dictionary XAML, an update yields a Mutation with freshly built XAML. Both paths then yield
 * Connect-phase actions, removing handlers for setters of the old dictionary as matched in the
 * previous model and, on update, adding handlers for the new setters as matched in the next model.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using LanraRio.Wpf.XamlReloader.Comparison;
using LanraRio.Wpf.XamlReloader.Execution.Actions.Events;
using LanraRio.Wpf.XamlReloader.Execution.Actions.Properties;
using LanraRio.Wpf.XamlReloader.Matching;
using LanraRio.Wpf.XamlReloader.Parsing;
using LanraRio.Wpf.XamlReloader.Parsing.Helpers;
using LanraRio.Wpf.XamlReloader.Planning.Operations;
using LanraRio.Wpf.XamlReloader.Utils.Wpf;
using LanraRio.Wpf.XamlReloader.Utils.Xaml;
using JetBrains.Annotations;

namespace LanraRio.Wpf.XamlReloader.Planning.Generators.Properties;

/// <summary>
/// Updates a ResourceDictionary property with its new XAML content.
/// Examples: Resources, or other resource dictionary values.
/// This generator handles wholesale updates by replacing the entire ResourceDictionary.
/// </summary>
[UsedImplicitly]
public class SetResourceDictionaryGenerator : ActionGeneratorBase<UpdatePropertyOp>
{
  public override int Order => 200;

  protected override bool CanHandle(UpdatePropertyOp operation, PlanContext context)
  {
    // Accepts by the kind of the target's existing property, not by the new value's type; a
    // missing property gives null and is rejected.
    var kind = operation.TargetElement.TryGetProperty(operation.Edit.Name)?.Kind;
    return kind == XamlPropertyKind.Resources;
  }

  protected override IEnumerable<PhasedAction> Plan(UpdatePropertyOp operation, PlanContext context)
  {
    // The null-forgiving read depends on CanHandle having found a property of kind Resources; the
    // cast further assumes such a property holds an ElementProp.
    var resourceProp =
        (ElementProp) operation.TargetElement.TryGetProperty(operation.Edit.Name)!.Value;

    if (operation.Edit.Kind == EditKind.Delete)
      return PlanDelete(operation, resourceProp, context);

    return PlanUpdate(operation, resourceProp, context);
  }

  private static IEnumerable<PhasedAction> PlanDelete(UpdatePropertyOp operation,
      ElementProp resourceProp, PlanContext context)
  {
    // Passes null in place of dictionary XAML; handlers of this dictionary's setters are then
    // detached against the previous model.
    yield return new PhasedAction.Mutation(
        new UpdateResourceDictionaryAction(operation.TargetKey, null));

    foreach (var removeHandlerAction in CreateRemoveHandlerActions(resourceProp.EventSetters,
        context.PrevModel))
    {
      yield return new PhasedAction.Connect(removeHandlerAction);
    }
  }

  private static IEnumerable<PhasedAction> PlanUpdate(UpdatePropertyOp operation,
      ElementProp resourceProp, PlanContext context)
  {
    // Wrapping in ResourceDictionary so that there's a single root element.
    // Ancestor namespaces are copied since prefixed names and markup extensions
    // are parsed relative to the loading document, not the property value.
    var resourceDictionaryXaml = BuildResourceDictionaryXaml(resourceProp.Source);

    yield return new PhasedAction.Mutation(
        new UpdateResourceDictionaryAction(operation.TargetKey, resourceDictionaryXaml));

    // Setters to detach come from OldElement's property of the same name; with no old element, or
    // a value that is not an ElementProp, nothing is removed.
    var removals = operation.OldElement?.TryGetProperty(operation.Edit.Name)?.Value is ElementProp prevRes
        ? prevRes.EventSetters
        : [];

    foreach (var removeHandlerAction in CreateRemoveHandlerActions(removals, context.PrevModel))
    {
      yield return new PhasedAction.Connect(removeHandlerAction);
    }

    foreach (var addHandlerAction in CreateAddHandlerActions(resourceProp.EventSetters, context.NextModel))
    {
      yield return new PhasedAction.Connect(addHandlerAction);
    }
  }

  private static IEnumerable<RemoveEventHandlerAction> CreateRemoveHandlerActions(
      ICollection<XamlEventSetter> eventSetters, XamlModel model)
  {
    foreach (var (instanceKey, eventSetter) in BuildMappings(eventSetters, model))
    {
      yield return new RemoveEventHandlerAction(instanceKey, eventSetter.OwnerType,
          eventSetter.EventName, eventSetter.HandlerName);
    }
  }

  private static IEnumerable<AddEventHandlerAction> CreateAddHandlerActions(
      ICollection<XamlEventSetter> eventSetters, XamlModel model)
  {
    foreach (var (instanceKey, eventSetter) in BuildMappings(eventSetters, model))
    {
      yield return new AddEventHandlerAction(instanceKey, eventSetter.OwnerType,
          eventSetter.EventName, eventSetter.HandlerName);
    }
  }

  private static IEnumerable<(ElementKey instanceKey, XamlEventSetter setter)> BuildMappings(
      ICollection<XamlEventSetter> eventSetters, XamlModel model)
  {
    // Setters are grouped by the string form of their resolved key; unresolved keys fall under
    // null, and since GetStyleResourceKeys never yields null, those setters match no element.
    var settersByResourceKey = eventSetters.ToLookup(
        s => s.ResourceKey.TryResolve()?.ToString());

    // Example: a setter keyed PrimaryButton and an element with Style="{StaticResource
    // PrimaryButton}" give one (element key, setter) pair; a key with no setters indexes the
    // lookup to an empty sequence.
    return model.Elements.SelectMany(e => e.Value.Properties
        .Where(p => p.Kind == XamlPropertyKind.Style)
        .SelectMany(p => GetStyleResourceKeys(p.Value))
        .SelectMany(key => settersByResourceKey[key].Select(s => (e.Key, s))));
  }

  private static string BuildResourceDictionaryXaml(XElement propertyElement)
  {
    // Hosting the resources content in properly namespaced ResourceDictionary
    var children = propertyElement.Elements().ToArray();

    // A lone ResourceDictionary child becomes the root itself, so it is not nested inside a second
    // dictionary.
    if (children.Length == 1 && children[0].Name == WpfTypes.ResourceDictionary)
      return children[0].CloneWithAncestorNamespaces().ToString(System.Xml.Linq.SaveOptions.DisableFormatting);

    var resourceDictionary = new XElement(WpfTypes.ResourceDictionary);
    resourceDictionary.CopyAncestorNamespacesFrom(propertyElement);

    // Each child is added as a copy, leaving the parsed source tree untouched; with no children
    // the result is an empty ResourceDictionary.
    foreach (var child in children)
      resourceDictionary.Add(new XElement(child));

    return resourceDictionary.ToString(System.Xml.Linq.SaveOptions.DisableFormatting);
  }

  /// <summary>
  /// Extracts resource keys from Style property values.
  /// Handles both Style="{StaticResource key}" and property elements whose children carry x:Key.
  /// </summary>
  private static IEnumerable<string> GetStyleResourceKeys(object? propValue)
  {
    // Any value other than a resource reference or an element property yields no keys, and keys
    // that fail to resolve are skipped.
    switch (propValue)
    {
      case ResourceReferenceAttr resourceRef:
        if (resourceRef.ResourceKey.TryResolve()?.ToString() is { } basedOnKey)
          yield return basedOnKey;
        break;
      case ElementProp childElement:
        foreach (var child in childElement.Children)
          if (child.ResourceKey?.TryResolve()?.ToString() is { } key)
            yield return key;
        break;
    }
  }
}
