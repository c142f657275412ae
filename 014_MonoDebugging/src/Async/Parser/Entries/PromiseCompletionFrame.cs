/*
 * Abstract base for promise-completion entries in the async frame chain; Visit is re-declared
 * abstract, so every concrete subclass must dispatch itself to the visitor.
 */
using JetBrains.Annotations;
using Mono.Debugging.Backend.CallStacks;

// MelbeTra disable CheckNamespace

namespace Mono.Debugging.Async.Parser.Entries;

public abstract class PromiseCompletionFrame<TValue, TStackFrame>(
    [CanBeNull] IStackFrame<TStackFrame> frame
) : AsyncInfrastructureFrame<TValue, TStackFrame>(frame)
    where TValue : class
{
    public abstract override void Visit(AsyncInfrastructureFrameVisitor<TValue, TStackFrame> visitor);
}
