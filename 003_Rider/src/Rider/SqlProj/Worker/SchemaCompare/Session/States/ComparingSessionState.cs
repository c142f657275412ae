/*
 * Runs one schema comparison while the session is in its comparing state, then moves the
 * controller on to the next state. Enter allows only cancellation while the run is in progress. It
 * creates the compare operation bound to both the caller's and the state's lifetime and runs it
 * through the controller's main scheduler.
 */
using JetBrains.Lifetimes;
using JetBrains.Rider.Sqlproj.Worker.Frontend.Generated;
using System.Threading.Tasks;
using Rider.Sqlproj.Worker.Extensions;
using Rider.Sqlproj.Worker.Operations.Running;
using Rider.Sqlproj.Worker.Operations.SchemaCompare;

namespace Rider.Sqlproj.Worker.SchemaCompare.Session.States;

internal class ComparingSessionState(
    StatesController controller,
    Lifetime lifetime,
    OperationEnvironment environment) : SchemaCompareSessionState<SchemaComparisonResult>(controller)
{
    public override Task<SchemaComparisonResult> Enter(Lifetime stateActiveLifetime)
    {
        Controller.SetStatus(RdSchemaCompareActionStatusesFlags.CanExecuteCancel);
        return RunComparison(stateActiveLifetime);
    }

    private Task<SchemaComparisonResult> RunComparison(Lifetime stateActiveLifetime)
    {
        // Ending either lifetime, the caller's or the state's active period, also ends the
        // operation's lifetime.
        var connectedLifetime = Lifetime.Intersect(lifetime, stateActiveLifetime);
        var operation = OperationsFactory.CreateSchemaCompare(connectedLifetime, Parameters);
        return Controller.RunAsyncOnMainScheduler(() => RunComparison(operation));
    }
    
    private async Task<SchemaComparisonResult> RunComparison(SchemaCompareOperation operation)
    {
        try
        {
            var operationResult = await OperationsRunner.Run(operation, environment: environment);
            // Equal or invalid results leave nothing to show, so the session returns to its
            // initial state; otherwise the result is handed to the completed state.
            if (operationResult.IsEqual || !operationResult.IsValid)
            {
                await Controller.GoToInitialState();
            }
            else
            {
                await Controller.GoToComparisonCompletedState(operationResult);
            }
            
            return new SchemaComparisonResult(!operationResult.IsEqual);
        }
        catch
        {
            // On any exception the session is returned to its initial state before the exception
            // reaches the caller, so it is not left in the comparing state.
            await Controller.GoToInitialState();
            throw;
        }
    }
}
