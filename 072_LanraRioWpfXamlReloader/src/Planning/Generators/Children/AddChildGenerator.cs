/*
 * Turns an attach-child operation into one AddChildAction. The action goes into the Mutation phase
 * or the Layout phase depending on the child's parent in the previous model.
 */
using JetBrains.Annotations;
using LanraRio.Wpf.XamlReloader.Execution.Actions.Children;
using LanraRio.Wpf.XamlReloader.Planning.Operations;
using LanraRio.Wpf.XamlReloader.Utils;

namespace LanraRio.Wpf.XamlReloader.Planning.Generators.Children;

[UsedImplicitly]
public class AddChildGenerator : ActionGeneratorBase<AttachChildOp>
{
    public override int Order => 200;

    protected override bool CanHandle(AttachChildOp operation, PlanContext context)
    {
        return true;
    }

    protected override IEnumerable<PhasedAction> Plan(AttachChildOp operation, PlanContext context)
    {
        // True only when the child existed in the previous model under the same parent. A child
        // that is new, or that had a different parent, gets the Layout phase.
        var wasMoved = context.PrevModel.Elements.GetValueOrDefault(operation.ChildKey) is { } prevChild
            && prevChild.ParentKey == operation.ParentKey;  // parent RE-ADD, not a move

        yield return wasMoved ? new PhasedAction.Mutation(new AddChildAction(operation.ChildKey, operation.ParentKey, operation.ChildIndex, operation.HostedProperty))
            : new PhasedAction.Layout(new AddChildAction(operation.ChildKey, operation.ParentKey, operation.ChildIndex, operation.HostedProperty));
    }
}
