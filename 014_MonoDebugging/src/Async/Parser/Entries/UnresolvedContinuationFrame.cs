/*
 * A continuation frame whose following frame is passed in at construction rather than derived from
 * a target; Next returns it as given, and a null value ends the chain.
 */
using Mono.Debugging.Async.Parser.Entries;
using Mono.Debugging.Backend.CallStacks;
using JetBrains.Annotations;

namespace Mono.Debugging.Async.Parser.Entries;

public class UnresolvedContinuationFrame<TValue, TStackFrame>(
    [CanBeNull] IStackFrame<TStackFrame> frame,
    [CanBeNull] AsyncInfrastructureFrame<TValue, TStackFrame> next) : ContinuationFrame<TValue, TStackFrame>(frame)
    where TValue : class
{
    public override AsyncInfrastructureFrame<TValue, TStackFrame> Next { get; } = next;

    public override void Visit(AsyncInfrastructureFrameVisitor<TValue, TStackFrame> visitor)
    {
        visitor.Visit(this);
    }
}
