/*
 * Turns frames the classifier marks as ContinueWith or ContinueWithCore into a ContinueWithFrame.
 * The plan starts from an empty entry for the frame and rebases a result of this same processor
 * onto it. A result of the task-continuation run processor is instead built into a continuation
 * entry.
 */
using JetBrains.Annotations;
using Mono.Debugging.Async.Parser.Entries;
using Mono.Debugging.Async.Parser.Processors.Base;
using Mono.Debugging.Async.Parser.Processors.Plan;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;

namespace Mono.Debugging.Async.Parser.Processors
{
  [DebuggerSessionComponent]
  internal sealed class ContinueWithProcessor<TValue, TStackFrame> : AsyncFramesProcessorBase<ContinueWithFrame<TValue, TStackFrame>, TValue, TStackFrame>
    where TValue : class
  {
    public override bool Matches([NotNull] IAsyncFramesClassifier classifier, IStackFrame<TStackFrame> frame)
    {
      return classifier.IsContinueWith(frame) || classifier.IsContinueWithCore(frame);
    }

    protected override ProcessorPlan<TValue, TStackFrame> BuildPlan(AsyncStackParsingContext<TValue, TStackFrame> context, [NotNull] IStackFrame<TStackFrame> frame, ProcessorPayload<TValue, TStackFrame> payload)
    {
      return
        ProcessorPlan.Create(
        () => ContinueWithFrame<TValue, TStackFrame>.Empty(frame))
        .DirectOnly(
          this,
          continuation => continuation.Rebase(frame))
        .To(context.Registry.ContinueWithTaskContinuationRunProcessor,
          continuation => FromTaskContinuation(frame, (ContinueWithTaskContinuation<TValue, TStackFrame>)continuation))
        .Build();
    }

    /// <summary>
    /// The run processor's result must be a ContinueWithTaskContinuation, because the cast at the
    /// call site throws InvalidCastException for any other type. The frame may be null and is
    /// passed through unchanged.
    /// </summary>
    private static ContinueWithFrame<TValue, TStackFrame> FromTaskContinuation([CanBeNull] IStackFrame<TStackFrame> frame, [NotNull] ContinueWithTaskContinuation<TValue, TStackFrame> continuation)
    {
      return ContinueWithFrame<TValue, TStackFrame>.FromContinuation(frame, continuation);
    }
  }
}
