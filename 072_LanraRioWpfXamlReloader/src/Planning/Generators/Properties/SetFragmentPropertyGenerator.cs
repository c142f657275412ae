/*
 * Plans an update of a property written in element syntax whose single child is a whole element.
 * CanHandle accepts it only when the property resolves to a dependency property of the target's
 * type. Plan serializes that child and yields three actions in order: unregister names from the
 * current fragment, set the property from the new XAML, then register the fragment's names in the
 * Register phase.
 */
using System.Collections.Generic;
using LanraRio.Wpf.XamlReloader.Comparison;
using LanraRio.Wpf.XamlReloader.Execution.Actions.Names;
using LanraRio.Wpf.XamlReloader.Execution.Actions.Properties;
using LanraRio.Wpf.XamlReloader.Parsing;
using LanraRio.Wpf.XamlReloader.Parsing.Helpers;
using LanraRio.Wpf.XamlReloader.Planning.Operations;
using LanraRio.Wpf.XamlReloader.Utils.Wpf;
using LanraRio.Wpf.XamlReloader.Utils.Wpf.PropertyLookup;
using LanraRio.Wpf.XamlReloader.Utils.Xaml;
using JetBrains.Annotations;

namespace LanraRio.Wpf.XamlReloader.Planning.Generators.Properties;

/// <summary>
/// Sets a property whose element value is a host-specific fragment element.
/// Examples: &lt;Setter Property="Content"&gt;&lt;Rectangle Width="10"/&gt;&lt;/Setter&gt;
/// </summary>
[UsedImplicitly]
public class SetFragmentPropertyGenerator : ActionGeneratorBase<UpdatePropertyOp>
{
  public override int Order => 1000;

  protected override bool CanHandle(UpdatePropertyOp operation, PlanContext context)
  {
    if (operation.Edit.NewValue is not ElementProp elementProp)
      return false;

    // Zero or several children are rejected, since Plan reads only Children[0].
    if (elementProp.Children.Length != 1)
      return false;

    var attachedNamespace =
        operation.TargetElement.TryGetProperty(operation.Edit.Name)?.AttachedNamespace;

    var ownerType = operation.TargetElement.Type.Resolve();

    // The lookup uses the element's PropertyName, while the attached namespace comes from the
    // target's existing property named Edit.Name and is null when that property is absent.
    return DependencyPropertyLookup.Safe.TryFind(elementProp.PropertyName, ownerType, attachedNamespace).Success;
  }

  protected override IEnumerable<PhasedAction> Plan(UpdatePropertyOp operation, PlanContext context)
  {
    // The cast is unchecked and relies on CanHandle having accepted an ElementProp with exactly
    // one child.
    var element = (ElementProp) operation.Edit.NewValue;
    var attachedNamespace =
        operation.TargetElement.TryGetProperty(operation.Edit.Name)?.AttachedNamespace;

    // Preserve ancestor namespaces (e.g. xmlns:x) so projections with x:Name work.
    var xaml = element.Children[0].Source.CloneWithAncestorNamespaces().ToString(System.Xml.Linq.SaveOptions.DisableFormatting);

    yield return new PhasedAction.Mutation(
      new UnregisterFragmentNameAction(
        operation.TargetKey, element.PropertyName, attachedNamespace));

    yield return new PhasedAction.Mutation(
      new SetPropertyFromFragmentAction(
        operation.TargetKey, element.PropertyName, xaml, attachedNamespace));

    yield return new PhasedAction.Register(
      new RegisterFragmentNameAction(
        operation.TargetKey, element.PropertyName, attachedNamespace));
  }
}
