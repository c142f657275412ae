/*
 * Turns an event-handler edit into phased actions. A delete removes the old handler in the
 * mutation phase. An insert adds the new handler in the connect phase. An update does both, so the
 * old handler is detached in an earlier phase than the new one is attached. Any other edit kind
 * throws.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using LanraRio.Wpf.XamlReloader.Comparison;
using LanraRio.Wpf.XamlReloader.Execution.Actions.Events;
using LanraRio.Wpf.XamlReloader.Planning.Operations;

namespace LanraRio.Wpf.XamlReloader.Planning.Generators.Events;

[UsedImplicitly]
public class UpdateEventHandlerGenerator : ActionGeneratorBase<UpdateEventOp>
{
    public override int Order => 100;

    /// <summary>
    /// Every UpdateEventOp is accepted here. Plan then checks the edit kind and throws for any kind
    /// it does not handle.
    /// </summary>
    protected override bool CanHandle(UpdateEventOp operation, PlanContext context)
        => true;

    protected override IEnumerable<PhasedAction> Plan(UpdateEventOp operation, PlanContext context)
    {
        EventEdit edit = operation.Edit;

        // In an update, the remove and add actions share the target key, owner type and event name
        // and differ only in handler name. A kind such as Replace reaches the default arm and
        // throws.
        return edit.Kind switch
        {
            EditKind.Delete =>
            [
                new PhasedAction.Mutation(new RemoveEventHandlerAction(
                    operation.TargetKey, edit.OwnerType, edit.EventName, edit.OldHandlerName))
            ],

            EditKind.Insert =>
            [
                new PhasedAction.Connect(new AddEventHandlerAction(
                    operation.TargetKey, edit.OwnerType, edit.EventName, edit.NewHandlerName))
            ],

            EditKind.Update =>
            [
                new PhasedAction.Mutation(new RemoveEventHandlerAction(
                    operation.TargetKey, edit.OwnerType, edit.EventName, edit.OldHandlerName)),
                new PhasedAction.Connect(new AddEventHandlerAction(
                    operation.TargetKey, edit.OwnerType, edit.EventName, edit.NewHandlerName))
            ],

            _ => throw new System.InvalidOperationException(
                $"Unexpected {nameof(EditKind)} {edit.Kind} for event edit")
        };
    }
}
