/*
 * Represents a continuation whose work is an action, and lazily resolves the stack frame where
 * that action's code actually runs. The action can come from a delegate or, when none is given,
 * from the `this` object of the action frame. The lookup first searches the context's frames by
 * that target, starting from the action frame's index. If that finds nothing, it falls back to
 * matching the action frame itself.
 */
using System;
using JetBrains.Annotations;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.CallStacks;

namespace Mono.Debugging.Async.Parser.Entries
{
  public class ActionContinuationFrame<TValue, TStackFrame> : ContinuationFrame<TValue, TStackFrame> 
    where TValue : class
  {
    [NotNull]
    public IStackFrame<TStackFrame> ActionFrame { get; }
    [CanBeNull]
    public IDelegateValueRole<TValue> Action { get; }
    public override AsyncInfrastructureFrame<TValue, TStackFrame> Next { get; }

    private readonly AsyncStackParsingContext<TValue, TStackFrame> myContext;
    private IStackFrame<TStackFrame> myUnwrappedActionFrame;

    public ActionContinuationFrame([CanBeNull]IStackFrame<TStackFrame> frame, 
      [NotNull]IStackFrame<TStackFrame> actionFrame, 
      [CanBeNull]IDelegateValueRole<TValue> action, 
      [CanBeNull]AsyncInfrastructureFrame<TValue, TStackFrame> next, 
      [NotNull]AsyncStackParsingContext<TValue, TStackFrame> context) : base(frame)
    {
      myContext = context;
      ActionFrame = actionFrame;
      Action = action;
      Next = next;
    }

    public override void Visit(AsyncInfrastructureFrameVisitor<TValue, TStackFrame> visitor) => visitor.Visit(this);

    /// <summary>
    /// The found frame is cached only when it is non-null, so a failed lookup is repeated on each
    /// access.
    /// </summary>
    [CanBeNull]
    public IStackFrame<TStackFrame> UnwrappedActionFrame => myUnwrappedActionFrame ?? (myUnwrappedActionFrame = FindUnwrappedActionFrame());

    [CanBeNull]
    private IStackFrame<TStackFrame> FindUnwrappedActionFrame()
    {
      // With no delegate, the target falls back to the action frame's `this` object, read with the
      // context options. It stays null when the frame has no such reference.
      var actionTarget = Action ?? ActionFrame.TryGetThisReference<TValue, TStackFrame>()?.AsObjectNoThrow(myContext.Options);
      
      return myContext.AsyncActionResolver.FindFrame(myContext.Classifier, actionTarget, myContext.Frames, ActionFrame.Index)
        ?? myContext.AsyncActionResolver.FindFrame(myContext.Classifier, ActionFrame, myContext.Frames);
    }
  }
}
