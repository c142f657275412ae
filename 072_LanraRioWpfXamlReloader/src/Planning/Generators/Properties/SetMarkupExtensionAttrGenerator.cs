/*
 * Plans a property update whose new value is a markup extension attribute, yielding one
 * Mutation-phase action that carries the markup text.
 */
using System.Collections.Generic;
using LanraRio.Wpf.XamlReloader.Comparison;
using LanraRio.Wpf.XamlReloader.Execution.Actions.Properties;
using LanraRio.Wpf.XamlReloader.Parsing;
using LanraRio.Wpf.XamlReloader.Planning.Operations;
using JetBrains.Annotations;

namespace LanraRio.Wpf.XamlReloader.Planning.Generators.Properties;

/// <summary>
/// Sets a property to a generic markup extension value.
/// Examples: Background="{DynamicResource EnabledMarker}", IsEnabled="{x:Static local:FeatureFlags.EnableExtraEffects}"
/// </summary>
[UsedImplicitly]
public class SetMarkupExtensionAttrGenerator : ActionGeneratorBase<UpdatePropertyOp>
{
  public override int Order => 1300;

  protected override bool CanHandle(UpdatePropertyOp operation, PlanContext context)
    => operation.Edit.NewValue is MarkupExtensionAttr;

  protected override IEnumerable<PhasedAction> Plan(UpdatePropertyOp operation, PlanContext context)
  {
    var attachedNamespace =
        operation.TargetElement.TryGetProperty(operation.Edit.Name)?.AttachedNamespace;

    // The extension is passed on as RawMarkup, unparsed.
    var ext = (MarkupExtensionAttr) operation.Edit.NewValue;
    // Namespace declarations come from the next model because prefixes inside the markup, such as
    // x: or local:, mean nothing without the declarations of the document the markup came from.
    var xmlns = context.NextModel.Xmlns;

    yield return new PhasedAction.Mutation(
      new SetMarkupExtensionAttributeAction(
        operation.TargetKey,
        operation.Edit.Name,
        ext.RawMarkup,
        xmlns,
        attachedNamespace));
  }
}
