/*
 * Turns each detach-child operation into one Mutation-phase RemoveChildAction, which detaches the
 * child from its parent through the operation's hosted property. CanHandle accepts every
 * DetachChildOp.
 */
using JetBrains.Annotations;
using LanraRio.Wpf.XamlReloader.Execution.Actions.Children;
using LanraRio.Wpf.XamlReloader.Planning.Operations;

namespace LanraRio.Wpf.XamlReloader.Planning.Generators.Children;

[UsedImplicitly]
public class RemoveChildGenerator : ActionGeneratorBase<DetachChildOp>
{
    public override int Order => 100;

    protected override bool CanHandle(DetachChildOp operation, PlanContext context)
    {
        return true;
    }

    protected override IEnumerable<PhasedAction> Plan(DetachChildOp operation, PlanContext context)
    {
        yield return new PhasedAction.Mutation(new RemoveChildAction(operation.ChildKey, operation.ParentKey, operation.HostedProperty));
    }
}
