using JetBrains.Collections.Viewable;

namespace Rider.Sqlproj.Worker.Operations.Running;

/// <summary>
/// An operation state whose status and timings can be changed.
/// </summary>
internal interface IMutableOperationState : IOperationState
{
  /// <summary>
  /// Gets the mutable status of the operation.
  /// </summary>
  new IViewableProperty<OperationStatus> Status { get; }

  /// <summary>
  /// Gets the mutable start time of the operation.
  /// </summary>
  new IViewableProperty<DateTime> StartTime { get; }

  /// <summary>
  /// Gets the mutable end time of the operation.
  /// </summary>
  new IViewableProperty<DateTime> EndTime { get; }
}
