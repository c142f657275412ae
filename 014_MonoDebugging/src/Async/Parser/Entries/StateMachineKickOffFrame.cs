/*
 * Heads a state machine chain: Next is the MoveNext frame given at construction, which may be
 * null.
 */
using JetBrains.Annotations;
using Mono.Debugging.Backend.CallStacks;

// MelbeTra disable CheckNamespace

namespace Mono.Debugging.Async.Parser.Entries;

public sealed class StateMachineKickOffFrame<TValue, TStackFrame> : AsyncInfrastructureFrame<TValue, TStackFrame>
    where TValue : class
{
    public StateMachineKickOffFrame(
        [CanBeNull] IStackFrame<TStackFrame> frame,
        [CanBeNull] StateMachineMoveNextFrame<TValue, TStackFrame> moveNextFrame
    ) : base(frame) {
        MoveNext = moveNextFrame;
    }
    
    public override AsyncInfrastructureFrame<TValue, TStackFrame> Next => MoveNext; 

    public override void Visit(AsyncInfrastructureFrameVisitor<TValue, TStackFrame> visitor) =>
        visitor.Visit(this);

    public StateMachineMoveNextFrame<TValue, TStackFrame> MoveNext { get; }

    /// <summary>
    /// False when there is no MoveNext frame; otherwise it mirrors that frame's IsCompleting, which
    /// is true only for frames built by StateMachineMoveNextFrame.Completed.
    /// </summary>
    public bool IsCompleting => MoveNext?.IsCompleting ?? false;
}
