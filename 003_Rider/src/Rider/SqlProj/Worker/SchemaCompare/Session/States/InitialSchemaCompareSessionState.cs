/*
 * Idle state in which the source, target, direction and publish options are edited directly on the
 * shared comparison parameters. After each edit that can change whether both participants are set,
 * it recomputes and publishes the allowed actions. Switching and comparing are offered only once
 * both source and target have values, and a compare hands off to the controller's comparing
 * transition.
 */
using System.Threading.Tasks;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.Rider.Sqlproj.Worker.Frontend.Generated;
using Rider.Sqlproj.Worker.Operations.Running;
using Rider.Sqlproj.Worker.SchemaCompare.Participants;

namespace Rider.Sqlproj.Worker.SchemaCompare.Session.States;

internal class InitialSchemaCompareSessionState(StatesController controller) : SchemaCompareSessionState<Unit>(controller)
{
  public override Task<Unit> Enter(Lifetime stateActiveLifetime)
  {
    UpdateStatus();
    return Task.FromResult(Unit.Instance);
  }

  public override Task SetSource(SchemaCompareParticipant participant)
  {
    Parameters.SetSource(participant);
    UpdateStatus();
    return Task.CompletedTask;
  }

  public override Task SetTarget(SchemaCompareParticipant participant)
  {
    Parameters.SetTarget(participant);
    UpdateStatus();
    return Task.CompletedTask;
  }

  public override Task Switch()
  {
    Parameters.Switch();
    UpdateStatus();
    return Task.CompletedTask;
  }

  public override Task<SchemaComparisonResult> Compare(Lifetime lifetime, OperationEnvironment environment = null)
  {
    // The controller re-checks CanExecuteCompare, so this throws unless UpdateStatus last saw both
    // participants set.
    return Controller.GoToComparingState(lifetime, environment);
  }

  public override Task SetPublishOptionValue(Options.DeployOption<bool> option, bool value)
  {
    // Option edits cannot change which actions are allowed, so the status is not recomputed.
    Parameters.Options.SetPublishOptionValue(option, value);
    return Task.CompletedTask;
  }

  public override Task ExcludeOrIncludeObject(Options.DeployObjectType objectType, bool exclude)
  {
    Parameters.Options.ExcludeOrIncludeObject(objectType, exclude);
    return Task.CompletedTask;
  }


  private void UpdateStatus()
  {
    var status = RdSchemaCompareActionStatusesFlags.CanChangeSource
               | RdSchemaCompareActionStatusesFlags.CanChangeTarget
               | RdSchemaCompareActionStatusesFlags.CanChangeOptions;

    var parameters = Parameters;
    // If Parameters is null, or either Source or Target has no value, only the three change
    // actions are published.
    if (parameters?.Source is { Value: not null } && parameters.Target is { Value: not null })
    {
      status |= RdSchemaCompareActionStatusesFlags.CanSwitch
              | RdSchemaCompareActionStatusesFlags.CanExecuteCompare;
    }

    Controller.SetStatus(status);
  }
}
