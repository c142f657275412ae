/*
 * Plans a property update whose new value is plain attribute text, yielding one Mutation-phase
 * SetLiteralPropertyAction with the property name, the text and any attached namespace.
 */
using System.Collections.Generic;
using LanraRio.Wpf.XamlReloader.Comparison;
using LanraRio.Wpf.XamlReloader.Execution.Actions.Properties;
using LanraRio.Wpf.XamlReloader.Parsing;
using LanraRio.Wpf.XamlReloader.Planning.Operations;
using JetBrains.Annotations;

namespace LanraRio.Wpf.XamlReloader.Planning.Generators.Properties;

/// <summary>
/// Sets a property to a literal text value.
/// Examples: Name="foo", Title="Hello World", Value="42"
/// </summary>
[UsedImplicitly]
public class SetLiteralPropertyGenerator : ActionGeneratorBase<UpdatePropertyOp>
{
  public override int Order => 1200;

  protected override bool CanHandle(UpdatePropertyOp operation, PlanContext context)
    => operation.Edit.NewValue is LiteralAttr;

  protected override IEnumerable<PhasedAction> Plan(UpdatePropertyOp operation, PlanContext context)
  {
    // Read from the target's current property of the same name; null when the target has no such
    // property.
    var attachedNamespace =
        operation.TargetElement.TryGetProperty(operation.Edit.Name)?.AttachedNamespace;

    var literal = (LiteralAttr) operation.Edit.NewValue;
    yield return new PhasedAction.Mutation(
      new SetLiteralPropertyAction(operation.TargetKey, operation.Edit.Name, literal.Text, attachedNamespace));
  }
}
