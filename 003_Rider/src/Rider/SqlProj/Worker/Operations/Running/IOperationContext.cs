/*
 * Gives a running operation a way to log output, reach the factory and run child operations.
 */
namespace Rider.Sqlproj.Worker.Operations.Running;

public interface IOperationContext
{
    OperationsFactory OperationsFactory { get; }

    void Log(string message, OutputKind kind);

    Task<TChildResult> RunChild<TChildResult>(IOperation<TChildResult> operation) where TChildResult : class;
}
