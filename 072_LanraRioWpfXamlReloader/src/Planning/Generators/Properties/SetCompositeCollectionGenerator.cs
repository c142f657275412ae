/*
 * Rebuilds a dependency property whose value is a single CompositeCollection child. It unregisters
 * the old names, creates a fresh composite collection and walks the collection's direct child
 * elements. A CollectionContainer child becomes a container action; every other child is added as
 * a serialized XML item. The final Register-phase action registers names. Edit.Kind is not
 * checked, so the collection is recreated on every matching edit.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using JetBrains.Annotations;
using LanraRio.Wpf.XamlReloader.Comparison;
using LanraRio.Wpf.XamlReloader.Execution.Actions.Names;
using LanraRio.Wpf.XamlReloader.Execution.Actions.Properties;
using LanraRio.Wpf.XamlReloader.Parsing;
using LanraRio.Wpf.XamlReloader.Parsing.Helpers;
using LanraRio.Wpf.XamlReloader.Planning.Operations;
using LanraRio.Wpf.XamlReloader.Utils;
using LanraRio.Wpf.XamlReloader.Utils.Wpf;
using LanraRio.Wpf.XamlReloader.Utils.Wpf.PropertyLookup;
using LanraRio.Wpf.XamlReloader.Utils.Xaml;

namespace LanraRio.Wpf.XamlReloader.Planning.Generators.Properties;

[UsedImplicitly]
public class SetCompositeCollectionGenerator : ActionGeneratorBase<UpdatePropertyOp>
{
  public override int Order => 800;

  protected override bool CanHandle(UpdatePropertyOp operation, PlanContext context)
  {
    if (operation.Edit.NewValue is not ElementProp element)
      return false;

    if (element.Children.Length != 1)
      return false;

    var targetType = operation.TargetElement.Type.Resolve();
    // This lookup passes no attached namespace, unlike the other property generators.
    if (!DependencyPropertyLookup.Safe.TryFind(element.PropertyName, targetType).Success)
      return false;

    // CompositeCollection property defines <CompositeCollection> as the first child element, not a property element
    // Example: <ItemsSource><CompositeCollection></CompositeCollection></ItemsSource>
    var firstChild = element.Children[0].Source;
    return firstChild.Name == WpfTypes.CompositeCollection;
  }

  protected override IEnumerable<PhasedAction> Plan(UpdatePropertyOp operation, PlanContext context)
  {
    var element = (ElementProp)operation.Edit.NewValue;
    var xCompositeCollection = element.Children[0].Source;

    yield return new PhasedAction.Mutation(
      new UnregisterCollectionNamesAction(operation.TargetKey, element.PropertyName));

    yield return new PhasedAction.Mutation(
      new CreateCompositeCollectionAction(operation.TargetKey, element.PropertyName));

    // Elements() returns direct child elements only; text and comments are skipped.
    foreach (var xChild in xCompositeCollection.Elements())
    {
      if (xChild.Name == WpfTypes.CollectionContainer)
      {
        foreach (var action in PlanCollectionContainer(operation, xChild, context))
          yield return action;

        continue;
      }

      var xml = xChild.CloneWithAncestorNamespaces().ToString(SaveOptions.DisableFormatting);

      yield return new PhasedAction.Mutation(
        new AddCollectionItemAction(operation.TargetKey, element.PropertyName, xml));
    }

    yield return new PhasedAction.Register(
      new RegisterCollectionNamesAction(operation.TargetKey, element.PropertyName));
  }

  /// <summary>
  /// Plans one container, either from its Collection attribute or from a binding element nested in
  /// its property element. If neither is present, nothing is yielded.
  /// </summary>
  private static IEnumerable<PhasedAction> PlanCollectionContainer(
    UpdatePropertyOp operation, XElement xContainer, PlanContext context)
  {
    var propertyName = ((ElementProp)operation.Edit.NewValue).PropertyName;

    var source = xContainer.Attribute("Collection")?.Value;
    // For example, Collection="{Binding Items}" takes this branch and passes the attribute text
    // together with the document's namespaces.
    if (!string.IsNullOrWhiteSpace(source))
    {
      yield return new PhasedAction.Mutation(
        new AddCollectionContainerAction(operation.TargetKey, propertyName, source, context.NextModel.Xmlns));

      // The attribute takes precedence: a nested property element is not examined once the
      // attribute is set.
      yield break;
    }

    // Binding element is nested in <CollectionContainer.Collection>
    var collectionProperty = xContainer.Elements().FirstOrDefault(e =>
      e.Name.TrySplitDottedName() is { Owner: "CollectionContainer", Name: "Collection" });

    // Only the first binding element inside CollectionContainer.Collection is used; other content
    // is ignored.
    if (collectionProperty?.Elements().FirstOrDefault(e => WpfTypes.BindingElements.Contains(e.Name)) is { } xBinding)
    {
      var xml = xBinding.CloneWithAncestorNamespaces().ToString(SaveOptions.DisableFormatting);

      yield return new PhasedAction.Mutation(
        new AddCollectionContainerAction(operation.TargetKey, propertyName, xml));
    }

    // Not supported or unknown content — leave untouched
  }
}
