/*
 * Represents an entry that ends the chain of async infrastructure frames and whose stack frame's
 * this value can be read as a ManualResetEventSlim decorator.
 */
using JetBrains.Annotations;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators;
using Mono.Debugging.Client.Values.Render;

// MelbeTra disable CheckNamespace

namespace Mono.Debugging.Async.Parser.Entries;

public sealed class ManualResetEventSlimWaitFrame<TValue, TStackFrame>(
    [CanBeNull] IStackFrame<TStackFrame> frame
) : AsyncInfrastructureFrame<TValue, TStackFrame>(frame)
    where TValue : class
{
    /// <summary>
    /// Next is always null, so a walk that follows Next stops here.
    /// </summary>
    public override AsyncInfrastructureFrame<TValue, TStackFrame> Next => null;
    
    public override void Visit(AsyncInfrastructureFrameVisitor<TValue, TStackFrame> visitor) =>
        visitor.Visit(this);

    [CanBeNull]
    public ManualResetEventSlimDecorator<TValue> GetMres(
        [NotNull] IPresentationOptions options
    ) {
        // If the frame is null, or this is not an IValue<TValue>, the null-conditional chain
        // returns null instead of throwing.
        var @this = Frame?.GetThis(options) as IValue<TValue>;
        return @this?.ValueReference.AsManualResetEventSlimSafeNoThrow(options);
    }
}
