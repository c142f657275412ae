/*
 * Summarizes the outcome of running a list of update commands: a success flag, an optional failure
 * reason and the commands already executed. These are kept as a stack, so the last one run is
 * popped first.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Commands.Results;

/// <summary>
/// Represents an execution result of a list of <see cref="SqlProjectUpdateCommand"/>.
/// </summary>
internal readonly struct CommandsExecutionResult
{
    public bool IsSuccess { get; }
    public string? FailureReason { get; }
    public Stack<SqlProjectUpdateCommand> ExecutedCommands { get; }

    private CommandsExecutionResult(bool isSuccess, string? failureReason, Stack<SqlProjectUpdateCommand>? executedCommands)
    {
        IsSuccess = isSuccess;
        FailureReason = failureReason;
        // ExecutedCommands is never null, because Success called without an argument gets a fresh
        // empty stack.
        ExecutedCommands = executedCommands ?? new Stack<SqlProjectUpdateCommand>();
    }

    public static CommandsExecutionResult Success(Stack<SqlProjectUpdateCommand>? executedCommands = null)
    {
        return new CommandsExecutionResult(true, failureReason: null, executedCommands);
    }

    public static CommandsExecutionResult Failure(string reason, [NotNull] Stack<SqlProjectUpdateCommand> executedCommands)
    {
        return new CommandsExecutionResult(false, reason, executedCommands);
    }
}
