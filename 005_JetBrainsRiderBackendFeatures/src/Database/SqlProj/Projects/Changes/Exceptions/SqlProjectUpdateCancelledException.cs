using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Commands;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Exceptions;

/// <summary>
/// Exception that is thrown if command execution process was cancelled.
/// Should not call <see cref="SqlProjectUpdateCommand.Rollback()"/> on this exception.
/// Returns <see cref="TransactionCommitResult"/>
/// </summary>
internal class SqlProjectUpdateCancelledException : SqlProjectUpdateException
{
    /// <summary>
    /// Outcome of the transaction commit that was in progress when execution was cancelled, passed
    /// back to whoever catches this exception.
    /// </summary>
    public TransactionCommitResult TransactionCommitResult { get; }

    public SqlProjectUpdateCancelledException(TransactionCommitResult transactionCommitResult)
    {
        TransactionCommitResult = transactionCommitResult;
    }
}
