/*
 * Carries the outcome of one command's Execute: IsSuccess, plus a FailureReason that Success
 * leaves null and Failure fills in.
 */
namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Commands.Results;

/// <summary>
/// Represents an execution status of a <see cref="SqlProjectUpdateCommand"/>.
/// </summary>
internal readonly struct SqlProjectUpdateCommandExecutionStatus
{
    /// <summary>
    /// A default-initialized struct reads as a failure with a null reason, because IsSuccess
    /// defaults to false.
    /// </summary>
    public bool IsSuccess { get; }
    public string? FailureReason { get; }

    private SqlProjectUpdateCommandExecutionStatus(bool isSuccess, string? failureReason)
    {
        IsSuccess = isSuccess;
        FailureReason = failureReason;
    }

    public static SqlProjectUpdateCommandExecutionStatus Success()
    {
        return new SqlProjectUpdateCommandExecutionStatus(true, failureReason: null);
    }

    public static SqlProjectUpdateCommandExecutionStatus Failure(string reason)
    {
        return new SqlProjectUpdateCommandExecutionStatus(false, reason);
    }
}
