/*
 * Recognizes a frame that is running an await-task continuation, either plain or
 * synchronization-context based, and builds the plan for what may follow it. The plan adds its
 * rules in this order: a rule to the registry's callback processor, which carries the
 * continuation's action processor in its payload; then, only if an action processor could be
 * built, a direct-only rule to that processor; then a fallback. The fallback wraps any other
 * follower in an unresolved continuation frame. When the plan's no-next factory is used, it yields
 * a no-continuation frame for this frame.
 */
using Mono.Debugging.Async.Parser.Entries;
using Mono.Debugging.Async.Parser.FrameMatchers;
using Mono.Debugging.Async.Parser.Processors.Base;
using Mono.Debugging.Async.Parser.Processors.Plan;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators;
using Mono.Debugging.Client.CallStacks;

namespace Mono.Debugging.Async.Parser.Processors.Continuations
{
  [DebuggerSessionComponent]
  internal sealed class AwaitTaskContinuationProcessor<TValue, TStackFrame> :
    AsyncFramesProcessorBase<ContinuationFrame<TValue, TStackFrame>, TValue, TStackFrame>,
    ITaskContinuationProcessor<TValue, TStackFrame>
  where TValue : class
  {
    public override bool Matches(IAsyncFramesClassifier classifier, IStackFrame<TStackFrame> frame)
    {
      return classifier.IsAwaitTaskContinuationRun(frame) || classifier.IsSynchronizationContextAwaitTaskContinuationRun(frame);
    }

    protected override ProcessorPlan<TValue, TStackFrame> BuildPlan(AsyncStackParsingContext<TValue, TStackFrame> context, IStackFrame<TStackFrame> frame, ProcessorPayload<TValue, TStackFrame> payload)
    {
      // A null frame leaves the action processor null, which drops the direct-only rule below and
      // sends a null action into the callback payload.
      var actionProcessor = frame == null ? null : CreateProcessorForAction(context, frame);
      var processorPlan = ProcessorPlan.Create<TValue, TStackFrame>(() => new NoContinuationFrame<TValue, TStackFrame>(frame));
      // The payload factory is a lambda, so the payload is built only when the rule asks for it,
      // using the action processor captured here.
      processorPlan.To(context.Registry.AwaitTaskContinuationRunCallbackProcessor, () => ProcessorPayload<TValue, TStackFrame>.ForAction(actionProcessor));

      if (actionProcessor != null)
      {
        processorPlan.DirectOnly(actionProcessor, action => action);
      }

      // FallbackRule matches every processor, so this rule catches any follower the rules above do
      // not name.
      processorPlan.Fallback(next => new UnresolvedContinuationFrame<TValue, TStackFrame>(frame, next));
      return processorPlan.Build();
    }

    /// <summary>
    /// Reads the frame's this reference as an await-task continuation and takes its action. It
    /// returns null if any step of the null-conditional chain yields null, or if no method matcher
    /// can be created from the action.
    /// </summary>
    private static TaskActionProcessor<TValue, TStackFrame> CreateProcessorForAction(AsyncStackParsingContext<TValue, TStackFrame> context, IStackFrame<TStackFrame> frame)
    {
      var thisValue = frame.TryGetThisReference<TValue, TStackFrame>();
      var typedValue = thisValue?.AsTypedObjectSafeNoThrow<AwaitTaskContinuationDecorator<TValue>, TValue>(context.Options);
      var action = typedValue?.GetAction();

      if (action == null)
      {
        return null;
      }

      var actionMethod = MethodFrameMatcher<TValue, TStackFrame>.TryCreate(action, context.Options);

      return actionMethod == null ? null : new TaskActionProcessor<TValue, TStackFrame>(actionMethod, frame, action);
    }
  }
}
