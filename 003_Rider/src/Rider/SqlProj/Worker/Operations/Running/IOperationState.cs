using JetBrains.Collections.Viewable;
using Rider.Sqlproj.Worker.Extensions;

namespace Rider.Sqlproj.Worker.Operations.Running;

public interface IOperationState
{
  /// <summary>
  /// Gets the ID of the operation.
  /// </summary>
  Guid Id { get; }

  /// <summary>
  /// Gets the name of the operation.
  /// </summary>
  string Name { get; }

  /// <summary>
  /// Gets the environment on which operation is running.
  /// </summary>
  OperationEnvironment Environment { get; }

  /// <summary>
  /// Gets the status of the operation.
  /// </summary>
  IReadonlyProperty<OperationStatus> Status { get; }

  /// <summary>
  /// Gets the parent operation.
  /// </summary>
  IOperationState? Parent { get; }

  /// <summary>
  /// Gets the start time of the operation.
  /// </summary>
  IReadonlyProperty<DateTime> StartTime { get; }

  /// <summary>
  /// Gets the end time of the operation.
  /// </summary>
  IReadonlyProperty<DateTime> EndTime { get; }

  /// <summary>
  /// Gets the log events of the operation.
  /// </summary>
  ISource<Output> Log { get; }

  /// <summary>
  /// Determines whether the operation state is of the specified type.
  /// </summary>
  /// <typeparam name="T">The specified type.</typeparam>
  /// <returns><c>true</c> if the operation state is of the specified type; otherwise, <c>false</c>.</returns>
  bool Is<T>();

  /// <summary>
  /// Gets the result of the operation if it is of the specified type.
  /// </summary>
  /// <typeparam name="T">The type to check against.</typeparam>
  /// <typeparam name="TK">The type of the result.</typeparam>
  /// <returns>The result of the operation if it is of the specified type; otherwise, null.</returns>
  TK GetResult<T, TK>() where T : IOperation<TK> where TK : class;
}
