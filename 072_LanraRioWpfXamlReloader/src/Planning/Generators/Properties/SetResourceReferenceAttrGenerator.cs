/*
 * Plans a property update whose new value is a StaticResource or DynamicResource reference in
 * attribute form, yielding one Mutation-phase SetResourceReferenceAction.
 */
using System.Collections.Generic;
using LanraRio.Wpf.XamlReloader.Comparison;
using LanraRio.Wpf.XamlReloader.Execution.Actions.Properties;
using LanraRio.Wpf.XamlReloader.Parsing;
using LanraRio.Wpf.XamlReloader.Planning.Operations;
using JetBrains.Annotations;

namespace LanraRio.Wpf.XamlReloader.Planning.Generators.Properties;

/// <summary>
/// Sets a property to a resource reference (StaticResource or DynamicResource).
/// Examples: Background="{StaticResource MyBrush}", Foreground="{DynamicResource MyColor}"
/// </summary>
[UsedImplicitly]
public class SetResourceReferenceAttrGenerator : ActionGeneratorBase<UpdatePropertyOp>
{
  public override int Order => 400;

  protected override bool CanHandle(UpdatePropertyOp operation, PlanContext context)
    => operation.Edit.NewValue is ResourceReferenceAttr;

  protected override IEnumerable<PhasedAction> Plan(UpdatePropertyOp operation, PlanContext context)
  {
    // Null when the target has no current property by this name.
    var attachedNamespace =
        operation.TargetElement.TryGetProperty(operation.Edit.Name)?.AttachedNamespace;

    // The key goes on as the parsed key object, without the TryResolve step the resource
    // dictionary generator applies to keys.
    var resourceRef = (ResourceReferenceAttr) operation.Edit.NewValue;
    yield return new PhasedAction.Mutation(
      new SetResourceReferenceAction(
        operation.TargetKey,
        operation.Edit.Name,
        resourceRef.ResourceKey,
        attachedNamespace));
  }
}
