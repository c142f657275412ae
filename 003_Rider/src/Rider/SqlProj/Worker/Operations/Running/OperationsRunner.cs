/*
 * Runs operations in three steps. Begin creates and announces the state on a dedicated
 * single-thread scheduler, the operation body then runs off that thread, and Finish records the
 * outcome back on the scheduler. Listeners registered through ListenToOperations receive each new
 * state as it is created, before it is marked started. Failures are logged by kind and flattened
 * into the operation's log. For child operations they are rethrown as
 * ChildOperationFailedException, so a parent that lets it propagate is marked failed without
 * adding the message again.
 */
using System.Text;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using Microsoft.IdentityModel.Tokens;
using Microsoft.SqlServer.Dac;
namespace Rider.Sqlproj.Worker.Operations.Running;
internal class OperationsRunner
{
    /// <summary>
    /// State creation, status changes, log entries and listener registration all happen on this one
    /// thread, so they are serialized.
    /// </summary>
    private readonly IScheduler _scheduler = SingleThreadScheduler.RunOnSeparateThread(Lifetime.Eternal, "OperationsRunner");
    private readonly Signal<IOperationState> _operations = new();
    private readonly ILog _logger = Log.GetLog<OperationsRunner>();
    private readonly OperationsFactory _operationsFactory;
    private readonly TaskFactory _taskFactory;
    public OperationsRunner(OperationsFactory operationsFactory)
    {
        _operationsFactory = operationsFactory;
        // Tasks started through this factory run on the scheduler's thread.
        _taskFactory = new(_scheduler.AsTaskScheduler());
    }
    public void ListenToOperations(Lifetime lifetime, Action<IOperationState> handler)
    {
        // Queued so the subscription is added on the scheduler thread, in order with the Fire
        // calls in Begin. States fired before it runs are not replayed.
        _scheduler.Queue(() => _operations.Advise(lifetime, handler));
    }
    public Task<TResult> RunOnBackground<TResult>(IOperation<TResult> operation, IMutableOperationState parent = null, OperationEnvironment environment = null)
        where TResult : class
    {
        return Task.Run(() => Run(operation, parent, environment));
    }
    public void RunAndForget<TResult>(IOperation<TResult> operation, IMutableOperationState parent = null, OperationEnvironment environment = null)
        where TResult : class
    {
        // Only faulted or cancelled tasks reach the continuation, which logs the exception so a
        // fire-and-forget failure is not lost silently.
        RunOnBackground(operation, parent, environment)
            .ContinueWith(t =>
                {
                    if (t.Exception != null)
                    {
                        LogException(t.Exception, operation.Name);
                    }
                },
                TaskContinuationOptions.NotOnRanToCompletion | TaskContinuationOptions.ExecuteSynchronously
            );
    }
    public async Task<TResult> Run<TResult>(IOperation<TResult> operation, IMutableOperationState parent = null, OperationEnvironment environment = null)
        where TResult : class
    {
        // start a task on scheduler thread to start the onetime work
        (var state, var ctx) = await _taskFactory.StartNew(() => Begin(operation, environment, parent), TaskCreationOptions.RunContinuationsAsynchronously);
        // then run the operation
        var operationResult = await ExecuteOperation(operation, ctx);
        // continue 
        return await _taskFactory.StartNew(() => Finish(operationResult, state, parent), TaskCreationOptions.RunContinuationsAsynchronously);
    }
    /// <summary>
    /// Runs on the scheduler thread. Firing the state before MarkStarted lets a listener subscribe
    /// to Status and still see the change from NotStarted to InProgress.
    /// </summary>
    private (OperationState<TResult> state, OperationContext<TResult> context) Begin<TResult>(IOperation<TResult> operation, OperationEnvironment environment, IMutableOperationState parent = null)
        where TResult : class
    {
        _logger.Info($"Beginning execution of operation: {operation.Name}.");
        var state = new OperationState<TResult>(operation.Name, operation, environment, _scheduler, parent);
        var operationContext = new OperationContext<TResult>(this, state, _operationsFactory);
        _operations.Fire(state);
        state.MarkStarted();
        return (state, operationContext);
    }
    private static async Task<Result<TResult>> ExecuteOperation<TResult>(IOperation<TResult> operation, OperationContext<TResult> context)
        where TResult : class
    {
        // Every exception, cancellation included, is captured as a failed Result instead of being
        // thrown, so Finish always runs and decides the final status.
        try
        {
            return Result.Success(await operation.Execute(context));
        }
        catch (Exception ex)
        {
            return Result.Fail(ex);
        }
    }
    private TResult Finish<TResult>(Result<TResult> operationResult, OperationState<TResult> state, IOperationState parent = null)
        where TResult : class
    {
        try
        {
            _logger.Trace($"Finishing operation: {state.Name}");
            // A failed result surfaces as an exception here and is sorted by the catch clauses
            // below.
            var result = operationResult.Unwrap();
            state.MarkCompleted(result);
            _logger.Info($"Operation completed successfully: {state.Name}");
            return result;
        }
        catch (OperationCanceledException cancellation)
        {
            // Cancellation is logged as a warning and rethrown without adding anything to the
            // operation's log.
            LogException(cancellation, state.Name);
            state.MarkCancelled();
            throw;
        }
        catch (ChildOperationFailedException failure)
        {
            LogException(failure, state.Name);
            state.MarkFailed();
            throw;
        }
        catch (Exception exception)
        {
            LogException(exception, state.Name);
            var exceptionMessage = GetFlatExceptionMessage(exception);
            if (!exceptionMessage.IsNullOrEmpty())
            {
                state.AddLogEntry(exceptionMessage, OutputKind.Error);
            }
            state.MarkFailed();
            // Wrapping tells the parent's Finish that this child already logged the message, so
            // the parent only marks itself failed.
            if (parent != null)
            {
               throw new ChildOperationFailedException(exception);
            }
            throw;
        }
    }
    private static string GetFlatExceptionMessage(Exception ex)
    {
        // Example: an exception "Deploy failed" with inner "Login failed" gives "Deploy failed
        // Login failed". Empty messages in the chain are skipped and add no extra space.
        var current = ex;
        var message = new StringBuilder();
        while (current != null)
        {
            if (!current.Message.IsNullOrEmpty())
            {
                if (message.Length > 0)
                {
                    message.Append(' ');
                }
                message.Append(current.Message);
            }
            current = current.InnerException;
        }
        return message.ToString();
    }
    private void LogException(Exception exception, string operationName)
    {
        switch (exception)
        {
            case OperationCanceledException:
                _logger.Warn($"Operation was cancelled: {operationName}");
                break;
            case ChildOperationFailedException:
                _logger.Warn($"Child operation failed: {operationName}");
                break;
            case OperationFailedException:
            case DacServicesException:
                _logger.Info(exception, $"Known error during operation execution: {operationName}");
                break;
            case AggregateException aggregate:
                // Handle calls the lambda for each inner exception, and because it always returns
                // true, nothing is rethrown from here.
                aggregate.Handle(inner =>
                    {
                        // Log each inner exception separately (may recursively call LogException)
                        LogException(inner, operationName);
                        return true; // Mark this inner exception as "handled" in the sense of avoiding propagation.
                    }
                );
                break;
            default:
                _logger.Error(exception, $"Unhandled error during operation execution: {operationName}");
                break;
        }
    }
}
