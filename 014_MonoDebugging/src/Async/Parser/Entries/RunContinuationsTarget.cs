/*
 * Record that carries a RunContinuations frame as a kind of ExecuteWithThreadLocalTarget.
 */
using JetBrains.Annotations;

// MelbeTra disable CheckNamespace

namespace Mono.Debugging.Async.Parser.Entries;

public sealed record RunContinuationsTarget<TValue, TStackFrame>(
    [NotNull] RunContinuationsFrame<TValue, TStackFrame> RunContinuations
) : ExecuteWithThreadLocalTarget
    where TValue : class;
