/*
 * Represents a frame whose task is read from its this value and whose ManualResetEventSlim is
 * found through a nested wait frame or, failing that, through a local variable. The chain
 * successor is the optional action continuation, not the wait frame, so a walk along Next never
 * visits the wait frame.
 */
using System.Linq;
using JetBrains.Annotations;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators.Task;
using Mono.Debugging.Client.Values.Render;

// MelbeTra disable CheckNamespace

namespace Mono.Debugging.Async.Parser.Entries;

public sealed class SpinThenBlockingWaitFrame<TValue, TStackFrame>(
    [CanBeNull] IStackFrame<TStackFrame> frame,
    [CanBeNull] ActionContinuationFrame<TValue, TStackFrame> continuation = null,
    [CanBeNull] ManualResetEventSlimWaitFrame<TValue, TStackFrame> manualResetEventSlimWait = null
) : AsyncInfrastructureFrame<TValue, TStackFrame>(frame)
    where TValue : class
{
    public ActionContinuationFrame<TValue, TStackFrame> ActionContinuation { get; } = continuation;

    public ManualResetEventSlimWaitFrame<TValue, TStackFrame> ManualResetEventSlimWait { get; } = manualResetEventSlimWait;

    public override AsyncInfrastructureFrame<TValue, TStackFrame> Next => ActionContinuation;

    public override void Visit(AsyncInfrastructureFrameVisitor<TValue, TStackFrame> visitor) => visitor.Visit(this);

    [CanBeNull]
    public ManualResetEventSlimDecorator<TValue> GetMres(
        [NotNull] IPresentationOptions options
    ) {
        // A nested wait frame takes precedence; the frame's own locals are searched only when it
        // is absent or yields null.
        var mres = ManualResetEventSlimWait?.GetMres(options);
        if (mres is not null) {
            return mres;
        }

        // SingleOrDefault throws if more than one local is named mres. With no such local, or a
        // local that is not an IValue<TValue>, the method returns null.
        var @this =
            Frame?.GetLocalVariables2(options)
                 .SingleOrDefault(x => x.SimpleName == "mres")
            as IValue<TValue>;
        if (@this != null) {
            return @this.ValueReference.AsManualResetEventSlimSafeNoThrow(options);
        }
        return null;
    }

    [CanBeNull]
    public TaskDecorator<TValue> GetTask(
        [NotNull] IPresentationOptions options
    ) {
        var @this = Frame?.GetThis(options) as IValue<TValue>;
        return @this?.ValueReference.AsTaskSafeNoThrow(options);
    }
}
