/*
 * Applies a completed comparison to its target, publishing into a project target or updating a
 * database target, and then returns the session to the initial state. While it runs, only cancel
 * is advertised. The operation's lifetime is the intersection of the caller's lifetime and this
 * state's lifetime. The work is awaited through a task started on the controller's access
 * scheduler. On success or failure, the controller returns to the initial state before the caller
 * sees completion or the rethrown exception.
 */
using System;
using System.Threading.Tasks;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.Rider.Sqlproj.Worker.Frontend.Generated;
using Microsoft.SqlServer.Dac;
using Microsoft.SqlServer.Dac.Compare;
using Rider.Sqlproj.Worker.Operations.Running;
using Rider.Sqlproj.Worker.Operations.SchemaCompare;
using Rider.Sqlproj.Worker.SchemaCompare.Participants;

namespace Rider.Sqlproj.Worker.SchemaCompare.Session.States;

internal class UpdatingTargetSessionState(SchemaCompareResult comparisonResult,
                                           StatesController controller,
                                           Lifetime lifetime,
                                           OperationEnvironment environment = null) : SchemaCompareSessionState<Unit>(controller)
{
  public override Task<Unit> Enter(Lifetime stateActiveLifetime)
  {
    Controller.SetStatus(RdSchemaCompareActionStatusesFlags.CanExecuteCancel);
    return RunUpdateTarget(stateActiveLifetime);
  }

  private Task<Unit> RunUpdateTarget(Lifetime stateActiveLifetime)
  {
    var operationLifetime = Lifetime.Intersect(lifetime, stateActiveLifetime);
    // A dacpac target falls through to the default branch and throws. The completed state does not
    // offer update for it.
    switch (Parameters.Target.Value)
    {
      case ProjectSchemaCompareParticipant projectParticipant:
        var updateProjectOp = OperationsFactory.CreateUpdateTargetProject(operationLifetime, comparisonResult, projectParticipant);
        return Controller.RunAsyncOnMainScheduler(() => RunUpdateTarget<SchemaComparePublishProjectResult>(updateProjectOp));

      case DatabaseSchemaCompareParticipant databaseParticipant:
        var updateDatabaseOp = OperationsFactory.CreateUpdateDatabase(operationLifetime, comparisonResult, databaseParticipant);
        return Controller.RunAsyncOnMainScheduler(() => RunUpdateTarget<SchemaComparePublishResult>(updateDatabaseOp));

      default:
        throw new ArgumentOutOfRangeException($"Only project and database targets are supported, but got: {Parameters.Target?.Value?.GetType()}");
    }
  }

  /// <summary>
  /// The operation's own result is discarded, and callers receive only Unit.
  /// </summary>
  private async Task<Unit> RunUpdateTarget<TResult>(IOperation<TResult> operation) where TResult : class
  {
    try
    {
      await OperationsRunner.RunOnBackground(operation, environment: environment);
      await Controller.GoToInitialState();
      return Unit.Instance;
    }
    catch (Exception)
    {
      // Returning to the initial state first re-enables the editing actions even when the update
      // failed.
      await Controller.GoToInitialState();
      throw;
    }
  }
}
