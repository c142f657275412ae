/*
 * Binds one running operation's state to the runner, so the operation's log entries land in its
 * own state. Child runs are handed that same state together with a null third argument.
 */
namespace Rider.Sqlproj.Worker.Operations.Running;

internal class OperationContext<T>(
    OperationsRunner runner,
    OperationState<T> state,
    OperationsFactory operationsFactory)
    : IOperationContext
    where T : class
{
    public OperationsFactory OperationsFactory { get; } = operationsFactory;

    public void Log(string message, OutputKind kind)
    {
        state.AddLogEntry(message, kind);
    }

    public Task<TChildResult> RunChild<TChildResult>(IOperation<TChildResult> operation) where TChildResult : class
    {
        // The current operation's state goes to the runner along with the child operation.
        return runner.Run(operation, state, null);
    }
}
