/*
 * Plans an update where a property element holds a single StaticResource element and reuses the
 * attribute form's SetResourceReferenceAction for it, so both syntaxes end in the same Mutation.
 */
using System.Collections.Generic;
using LanraRio.Wpf.XamlReloader.Comparison;
using LanraRio.Wpf.XamlReloader.Execution.Actions.Properties;
using LanraRio.Wpf.XamlReloader.Parsing;
using LanraRio.Wpf.XamlReloader.Parsing.Helpers;
using LanraRio.Wpf.XamlReloader.Planning.Operations;
using LanraRio.Wpf.XamlReloader.Utils.Wpf;
using LanraRio.Wpf.XamlReloader.Utils.Wpf.PropertyLookup;
using JetBrains.Annotations;

namespace LanraRio.Wpf.XamlReloader.Planning.Generators.Properties;

/// <summary>
/// Sets a property whose element value is a StaticResourceExtension reference.
/// Example: &lt;RowDefinition.Height&gt;&lt;StaticResource ResourceKey="HeadingRowHeight"/&gt;&lt;/RowDefinition.Height&gt;
///          -> produces Height="{StaticResource HeadingRowHeight}"
/// </summary>
[UsedImplicitly]
public class SetStaticResourceElementGenerator : ActionGeneratorBase<UpdatePropertyOp>
{
  public override int Order => 900;

  protected override bool CanHandle(UpdatePropertyOp operation, PlanContext context)
  {
    if (operation.Edit.NewValue is not ElementProp elementProp)
      return false;

    if (elementProp.Children.Length != 1)
      return false;

    var attachedNamespace =
        operation.TargetElement.TryGetProperty(operation.Edit.Name)?.AttachedNamespace;

    var ownerType = operation.TargetElement.Type.Resolve();

    // Up to here the checks match SetFragmentPropertyGenerator's, which would also accept this
    // value; the test on the child's element name and key is what separates the two, along with
    // their Order values of 900 here and 1000 there.
    if (!DependencyPropertyLookup.Safe.TryFind(elementProp.PropertyName, ownerType, attachedNamespace).Success)
      return false;

    var child = elementProp.Children[0];
    // A key that is not a SimpleKey, or no key at all, fails the is test and rejects the edit.
    return child.Source.Name == WpfTypes.StaticResourceExtension
        && child.ResourceKey is SimpleKey;
  }

  protected override IEnumerable<PhasedAction> Plan(UpdatePropertyOp operation, PlanContext context)
  {
    var elementProp = (ElementProp) operation.Edit.NewValue;
    var child = elementProp.Children[0];
    // The null-forgiving access relies on CanHandle's SimpleKey test, which a null key cannot
    // pass.
    var resourceKey = child.ResourceKey!;

    var attachedNamespace =
        operation.TargetElement.TryGetProperty(operation.Edit.Name)?.AttachedNamespace;

    yield return new PhasedAction.Mutation(
      new SetResourceReferenceAction(
        operation.TargetKey,
        elementProp.PropertyName,
        resourceKey,
        attachedNamespace));
  }
}
