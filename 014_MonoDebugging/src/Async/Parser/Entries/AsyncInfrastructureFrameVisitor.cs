/*
 * Walks chains of async infrastructure frames by double dispatch. Each frame's own Visit calls
 * back the overload for its concrete type, and every overload here forwards to DefaultVisit.
 * DefaultVisit follows the frame's Next link and dispatches again. A subclass therefore overrides
 * only the frame kinds it cares about, and the walk passes through the rest until a frame whose
 * Next is null ends it. An override that neither calls the base method nor DefaultVisit stops the
 * walk at that frame.
 */
using JetBrains.Annotations;

namespace Mono.Debugging.Async.Parser.Entries
{
  /// <summary>
  /// Only the class constraint on TValue is enforced here; TStackFrame is passed through untouched
  /// to the frame types.
  /// </summary>
  public abstract class AsyncInfrastructureFrameVisitor<TValue, TStackFrame>
    where TValue : class
  {
    /// <summary>
    /// Each public overload has the same default body, so overriding one changes handling for that
    /// frame type only, and calling base keeps the walk going past it.
    /// </summary>
    public virtual void Visit([NotNull] ActionContinuationFrame<TValue, TStackFrame> frame)
    {
      DefaultVisit(frame);
    }

    public virtual void Visit([NotNull] AsyncMethodBuilderCompletionFrame<TValue, TStackFrame> frame)
    {
      DefaultVisit(frame);
    }

    public virtual void Visit([NotNull] CommonCwAllFrame<TValue, TStackFrame> frame)
    {
      DefaultVisit(frame);
    }

    public virtual void Visit([NotNull] CommonCwAnyFrame<TValue, TStackFrame> frame)
    {
      DefaultVisit(frame);
    }

    public virtual void Visit([NotNull] ContinueWhenAllFrame<TValue, TStackFrame> frame)
    {
      DefaultVisit(frame);
    }

    public virtual void Visit([NotNull] ContinueWhenAnyFrame<TValue, TStackFrame> frame)
    {
      DefaultVisit(frame);
    }

    public virtual void Visit([NotNull] ContinueWithFrame<TValue, TStackFrame> frame)
    {
      DefaultVisit(frame);
    }

    public virtual void Visit([NotNull] ContinueWithTaskContinuation<TValue, TStackFrame> frame)
    {
      DefaultVisit(frame);
    }

    public virtual void Visit([NotNull] ExecuteWithThreadLocalFrame<TValue, TStackFrame> frame)
    {
      DefaultVisit(frame);
    }

    public virtual void Visit([NotNull] ManualResetEventSlimWaitFrame<TValue, TStackFrame> frame)
    {
      DefaultVisit(frame);
    }

    public virtual void Visit([NotNull] NoContinuationFrame<TValue, TStackFrame> frame)
    {
      DefaultVisit(frame);
    }

    public virtual void Visit([NotNull] UnresolvedContinuationFrame<TValue, TStackFrame> frame)
    {
      DefaultVisit(frame);
    }

    public virtual void Visit([NotNull] RunContinuationsFrame<TValue, TStackFrame> frame)
    {
      DefaultVisit(frame);
    }

    public virtual void Visit([NotNull] RunSynchronouslyFrame<TValue, TStackFrame> frame)
    {
      DefaultVisit(frame);
    }

    public virtual void Visit([NotNull] SpinThenBlockingWaitFrame<TValue, TStackFrame> frame)
    {
      DefaultVisit(frame);
    }

    public virtual void Visit([NotNull] StateMachineContinuationFrame<TValue, TStackFrame> frame)
    {
      DefaultVisit(frame);
    }

    public virtual void Visit([NotNull] StateMachineKickOffFrame<TValue, TStackFrame> frame)
    {
      DefaultVisit(frame);
    }

    public virtual void Visit([NotNull] StateMachineWrapperFrame<TValue, TStackFrame> frame)
    {
      DefaultVisit(frame);
    }

    public virtual void Visit([NotNull] StateMachineMoveNextFrame<TValue, TStackFrame> frame)
    {
      DefaultVisit(frame);
    }

    public virtual void Visit([NotNull] TaskCompletionActionFrame<TValue, TStackFrame> frame)
    {
      DefaultVisit(frame);
    }

    public virtual void Visit([NotNull] TaskCompletionSourceCompletionFrame<TValue, TStackFrame> frame)
    {
      DefaultVisit(frame);
    }

    public virtual void Visit([NotNull] TaskContinuationFrame<TValue, TStackFrame> frame)
    {
      DefaultVisit(frame);
    }

    public virtual void Visit([NotNull] TaskGetResultFrame<TValue, TStackFrame> frame)
    {
      DefaultVisit(frame);
    }

    public virtual void Visit([NotNull] TaskPromiseCompletionFrame<TValue, TStackFrame> frame)
    {
      DefaultVisit(frame);
    }

    public virtual void Visit([NotNull] TaskRunFrame<TValue, TStackFrame> frame)
    {
      DefaultVisit(frame);
    }

    public virtual void Visit([NotNull] TaskWaitAllFrame<TValue, TStackFrame> frame)
    {
      DefaultVisit(frame);
    }

    public virtual void Visit([NotNull] TaskWaitAnyFrame<TValue, TStackFrame> frame)
    {
      DefaultVisit(frame);
    }

    public virtual void Visit([NotNull] TaskWaitFrame<TValue, TStackFrame> frame)
    {
      DefaultVisit(frame);
    }

    public virtual void Visit([NotNull] TaskWhenAllFrame<TValue, TStackFrame> frame)
    {
      DefaultVisit(frame);
    }

    public virtual void Visit([NotNull] TaskWhenAnyFrame<TValue, TStackFrame> frame)
    {
      DefaultVisit(frame);
    }

    public virtual void Visit([NotNull] UnwrapFrame<TValue, TStackFrame> frame)
    {
      DefaultVisit(frame);
    }

    public virtual void Visit([NotNull] UnwrapPromiseFrame<TValue, TStackFrame> frame)
    {
      DefaultVisit(frame);
    }

    public virtual void Visit([NotNull] WaitAsyncFrame<TValue, TStackFrame> frame)
    {
      DefaultVisit(frame);
    }

    public virtual void Visit([NotNull] TaskScheduleAndStartFrame<TValue, TStackFrame> frame)
    {
      DefaultVisit(frame);
    }

    public virtual void Visit([NotNull] TaskStartNewFrame<TValue, TStackFrame> frame)
    {
      DefaultVisit(frame);
    }

    /// <summary>
    /// This overload takes the base frame type, so a call with a statically typed
    /// AsyncInfrastructureFrame lands here rather than on a specific overload; the frame then picks
    /// the right overload through its own Visit. It is not virtual, so the null check and dispatch
    /// cannot be replaced.
    /// </summary>
    protected void Visit([CanBeNull] AsyncInfrastructureFrame<TValue, TStackFrame> frame)
    {
      // A null Next is the normal end of a chain, so the walk stops quietly instead of throwing.
      if (frame != null)
        frame.Visit(this);
    }

    /// <summary>
    /// Subclasses can override this to add common handling for every frame kind they have not
    /// overridden, such as collecting each frame before moving on.
    /// </summary>
    protected virtual void DefaultVisit([NotNull] AsyncInfrastructureFrame<TValue, TStackFrame> frame)
    {
      // The walk is recursive: each hop along Next adds one Visit and DefaultVisit pair to the
      // call stack, and control returns only after the end of the chain is reached.
      Visit(frame.Next);
    }
  }
}
