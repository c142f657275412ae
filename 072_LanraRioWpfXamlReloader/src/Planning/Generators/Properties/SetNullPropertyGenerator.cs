/*
 * Plans a property update whose new value is the x:Null extension, yielding one Mutation-phase
 * SetNullPropertyAction for the named property.
 */
using System.Collections.Generic;
using LanraRio.Wpf.XamlReloader.Comparison;
using LanraRio.Wpf.XamlReloader.Execution.Actions.Properties;
using LanraRio.Wpf.XamlReloader.Parsing;
using LanraRio.Wpf.XamlReloader.Planning.Operations;
using JetBrains.Annotations;

namespace LanraRio.Wpf.XamlReloader.Planning.Generators.Properties;

/// <summary>
/// Sets a property to null using the x:Null markup extension.
/// Examples: &lt;Button Name="{x:Null}" /&gt;, &lt;Button Content="{x:Null}" /&gt;
/// </summary>
[UsedImplicitly]
public class SetNullPropertyGenerator : ActionGeneratorBase<UpdatePropertyOp>
{
  public override int Order => 600;

  /// <summary>
  /// Matches on NullAttr alone, so neither the property's type nor its attached namespace plays a
  /// part in accepting the edit.
  /// </summary>
  protected override bool CanHandle(UpdatePropertyOp operation, PlanContext context)
    => operation.Edit.NewValue is NullAttr;

  protected override IEnumerable<PhasedAction> Plan(UpdatePropertyOp operation, PlanContext context)
  {
    // Null when the target element has no current property of this name.
    var attachedNamespace =
        operation.TargetElement.TryGetProperty(operation.Edit.Name)?.AttachedNamespace;

    yield return new PhasedAction.Mutation(
      new SetNullPropertyAction(operation.TargetKey, operation.Edit.Name, attachedNamespace));
  }
}
