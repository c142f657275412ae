using Autofac;
using JetBrains.Rider.Sqlproj.Worker.Backend.Generated;
using Rider.Sqlproj.Worker.Extensions;

namespace Rider.Sqlproj.Worker.Operations.Running;

public interface IOperationContext
{
  /// <summary>
  /// Gets the factory for creating operations.
  /// </summary>
  OperationsFactory OperationsFactory { get; }

  /// <summary>
  /// Pushes a log message to the operation.
  /// </summary>
  /// <param name="message">The log message to be added.</param>
  /// <param name="kind">The kind of output for the log message.</param>
  void Log(string message, OutputKind kind);

  /// <summary>
  /// Executes the specified child operation.
  /// </summary>
  /// <typeparam name="TResult">The type that operation returns.</typeparam>
  /// <param name="operation">The child operation to execute.</param>
  /// <returns>The result of the operation execution.</returns>
  Task<TResult> RunChild<TResult>(IOperation<TResult> operation) where TResult : class;
}
