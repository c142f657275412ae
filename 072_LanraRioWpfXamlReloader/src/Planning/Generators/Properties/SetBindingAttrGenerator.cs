/*
 * Turns a property edit whose new value is a binding attribute into one post-commit action. The
 * action carries the raw markup, the next model's namespace declarations and any attached-property
 * namespace. Edit.Kind is not checked, so any edit with a BindingAttr value qualifies.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using LanraRio.Wpf.XamlReloader.Comparison;
using LanraRio.Wpf.XamlReloader.Execution.Actions.Properties;
using LanraRio.Wpf.XamlReloader.Parsing;
using LanraRio.Wpf.XamlReloader.Planning.Operations;

namespace LanraRio.Wpf.XamlReloader.Planning.Generators.Properties;

[UsedImplicitly]
public class SetBindingAttrGenerator : ActionGeneratorBase<UpdatePropertyOp>
{
  public override int Order => 300;

  protected override bool CanHandle(UpdatePropertyOp operation, PlanContext context) =>
    operation.Edit.NewValue is BindingAttr;

  protected override IEnumerable<PhasedAction> Plan(UpdatePropertyOp operation, PlanContext context)
  {
    var attachedNs = operation.TargetElement.TryGetProperty(operation.Edit.Name)?.AttachedNamespace;
    var binding = (BindingAttr)operation.Edit.NewValue;
    // Namespaces come from the next model, the document after the edit.
    var xmlns = context.NextModel.Xmlns;

    yield return new PhasedAction.PostCommit(
      new SetBindingAttributeAction(operation.TargetKey, operation.Edit.Name, binding.RawMarkup, xmlns, attachedNs));
  }
}
