namespace Rider.Sqlproj.Worker.Operations.Running;

/// <summary>
/// Represents the different statuses of an operation.
/// </summary>
[Flags]
public enum OperationStatus
{
  /// <summary>
  /// The Rd status enum uses different bit values for the same names, so map by name and never
  /// cast.
  /// </summary>
  NotStarted = 1,
  Succeeded = 2,
  Failed = 4,
  InProgress = 8,
  Cancelled = 16,
  HasWarnings = 32,
  /// <summary>
  /// Finished is Succeeded | Failed | Cancelled: 2 + 4 + 16 = 22. Test it with (status &amp;
  /// Finished) != 0.
  /// </summary>
  Finished = 22
}
