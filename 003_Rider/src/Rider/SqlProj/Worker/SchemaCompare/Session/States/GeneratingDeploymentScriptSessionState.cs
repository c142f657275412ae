/*
 * Generates a deployment script for a completed comparison, returns the script text and puts the
 * session back in the initial state. While generation runs, only cancel is advertised. The work is
 * a background operation awaited through a task started on the controller's access scheduler.
 * Whether it succeeds or throws, the controller returns to the initial state before the script or
 * the exception reaches the caller.
 */
using System;
using System.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.Rider.Sqlproj.Worker.Frontend.Generated;
using Rider.Sqlproj.Worker.Operations.Running;
using Rider.Sqlproj.Worker.Operations.SchemaCompare;
using Rider.Sqlproj.Worker.SchemaCompare.Participants;

namespace Rider.Sqlproj.Worker.SchemaCompare.Session.States;

internal class GeneratingDeploymentScriptSessionState(SchemaCompareResult comparisonResult,
                                                      StatesController controller,
                                                      Lifetime lifetime,
                                                      OperationEnvironment environment = null) : SchemaCompareSessionState<string>(controller)
{
  public override Task<string> Enter(Lifetime stateActiveLifetime)
  {
    Controller.SetStatus(RdSchemaCompareActionStatusesFlags.CanExecuteCancel);
    return RunScriptGeneration(stateActiveLifetime);
  }

  private Task<string> RunScriptGeneration(Lifetime stateActiveLifetime)
  {
    // Only database targets are accepted, matching the CanExecuteGenerateScript flag that the
    // completed state sets.
    if (Parameters.Target.Value is not DatabaseSchemaCompareParticipant)
    {
      throw new InvalidOperationException("Only Database target is supported");
    }

    // The operation ends when either the caller's lifetime or this state's lifetime ends, for
    // example when another state is entered.
    var operationLifetime = Lifetime.Intersect(lifetime, stateActiveLifetime);
    var operation = OperationsFactory.CreateGenerateUpdateTargetScript(operationLifetime, comparisonResult);
    return Controller.RunAsyncOnMainScheduler(() => RunUpdateTarget(operation));
  }

  private async Task<string> RunUpdateTarget(GenerateDeployScriptForSchemaCompareOperation forSchemaCompareOperation)
  {
    try
    {
      var operationResult = await OperationsRunner.RunOnBackground(forSchemaCompareOperation, environment: environment);
      await Controller.GoToInitialState();
      return operationResult.Script;
    }
    catch (Exception)
    {
      // The state change happens first, and then the original exception is rethrown with its stack
      // intact.
      await Controller.GoToInitialState();
      throw;
    }
  }
}
