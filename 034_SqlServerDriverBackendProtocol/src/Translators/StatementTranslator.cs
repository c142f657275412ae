/*
 * Turns a batch result into a failure that carries the exception message when an exception is
 * present, and otherwise into a success. Both keep the per-command results.
 */
using JdbcDriver.Backend.Contracts.Models;

namespace SqlServerDriver.Backend.Protocol.Translators;

internal static class StatementTranslator
{
    public static RdExecuteBatchResult ToRd(
        this ExecuteBatchResult executeBatchResult
    ) =>
        executeBatchResult.Exception is { } exception
            ? new RdExecuteBatchFailure(exception.Message, executeBatchResult.Results)
            : new RdExecuteBatchSuccess(executeBatchResult.Results);
}
