/*
 * Turns a name edit on one element into name-registration actions. Dropping the old name is
 * planned as a Mutation-phase action and adding the new name as a Register-phase action, each an
 * UpdateNameRegistrationAction with the other side left null.
 */
using System.Collections.Generic;
using LanraRio.Wpf.XamlReloader.Comparison;
using LanraRio.Wpf.XamlReloader.Execution.Actions.Names;
using LanraRio.Wpf.XamlReloader.Planning.Operations;
using JetBrains.Annotations;

namespace LanraRio.Wpf.XamlReloader.Planning.Generators.Names;

[UsedImplicitly]
public class UpdateNameGenerator : ActionGeneratorBase<UpdateNameOp>
{
  public override int Order => 100;

  protected override bool CanHandle(UpdateNameOp operation, PlanContext context) => true;

  protected override IEnumerable<PhasedAction> Plan(UpdateNameOp op, PlanContext context)
  {
    switch (op.Edit.Kind)
    {
      case EditKind.Delete:
        yield return new PhasedAction.Mutation(
          new UpdateNameRegistrationAction(op.TargetKey, op.Edit.OldName, null));
        break;
      case EditKind.Insert:
        yield return new PhasedAction.Register(
          new UpdateNameRegistrationAction(op.TargetKey, null, op.Edit.NewName));
        break;
      // A rename yields both actions, unregistering OldName and then registering NewName; edit
      // kinds outside these three cases yield nothing.
      case EditKind.Update:
        yield return new PhasedAction.Mutation(
          new UpdateNameRegistrationAction(op.TargetKey, op.Edit.OldName, null));
        yield return new PhasedAction.Register(
          new UpdateNameRegistrationAction(op.TargetKey, null, op.Edit.NewName));
        break;
    }
  }
}
