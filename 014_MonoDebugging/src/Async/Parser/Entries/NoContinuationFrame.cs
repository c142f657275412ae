/*
 * A continuation entry with no successor: Next is null, so it ends a chain, and a visitor receives
 * it through its own Visit overload.
 */
using JetBrains.Annotations;
using Mono.Debugging.Backend.CallStacks;

// MelbeTra disable CheckNamespace

namespace Mono.Debugging.Async.Parser.Entries;

public class NoContinuationFrame<TValue, TStackFrame>(
    [CanBeNull] IStackFrame<TStackFrame> frame
) : ContinuationFrame<TValue, TStackFrame>(frame)
    where TValue : class
{
    public override AsyncInfrastructureFrame<TValue, TStackFrame> Next => null;

    public override void Visit(AsyncInfrastructureFrameVisitor<TValue, TStackFrame> visitor) =>
        visitor.Visit(this);
}
