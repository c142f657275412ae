/*
 * Builds the entry for a frame that the classifier marks as either kind of synchronous run. With
 * no matching child, the result is an empty run-synchronously frame for this frame. A directly
 * nested frame of the same kind is rebased onto the current frame. Thread-local-execution and
 * spin-then-blocking-wait children are each wrapped into the matching typed variant.
 */
using JetBrains.Annotations;
using Mono.Debugging.Async.Parser.Entries;
using Mono.Debugging.Async.Parser.Processors.Base;
using Mono.Debugging.Async.Parser.Processors.Plan;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;

namespace Mono.Debugging.Async.Parser.Processors;

[DebuggerSessionComponent]
internal sealed class RunSynchronouslyProcessor<TValue, TStackFrame>
  : AsyncFramesProcessorBase<
      RunSynchronouslyFrame<TValue, TStackFrame>, TValue, TStackFrame
    > where TValue : class
{
  /// <summary>
  /// Either classifier check is enough, so both synchronous-run forms share one processor.
  /// </summary>
  public override bool Matches(
    IAsyncFramesClassifier classifier,
    IStackFrame<TStackFrame> frame
  ) => classifier.IsRunSynchronously(frame) || classifier.IsInternalRunSynchronously(frame);

  protected override ProcessorPlan<TValue, TStackFrame> BuildPlan(
    AsyncStackParsingContext<TValue, TStackFrame> context,
    IStackFrame<TStackFrame> frame,
    ProcessorPayload<TValue, TStackFrame> payload
  )
  {
    return ProcessorPlan.Create(() => RunSynchronouslyFrame<TValue, TStackFrame>.Empty(frame))
      .DirectOnly(
        this,
        runSynchronously => runSynchronously.Rebase(frame)
      )
      .To(
        context.Registry.ExecuteWithThreadLocalProcessor,
        executeWithThreadLocal => FromExecuteWithThreadLocal(executeWithThreadLocal, frame)
      )
      .To(
        context.Registry.SpinThenBlockingWaitProcessor,
        spinThenBlockingWait => FromSpinThenBlockingWait(spinThenBlockingWait, frame)
      )
      .Build();
  }

  /// <summary>
  /// Keeps the child's result inside the run frame, so the entry records which synchronous
  /// mechanism ran the work.
  /// </summary>
  private static RunSynchronouslyFrame<TValue, TStackFrame> FromExecuteWithThreadLocal(
    [NotNull] ExecuteWithThreadLocalFrame<TValue, TStackFrame> processingResult,
    [CanBeNull] IStackFrame<TStackFrame> frame
  ) => RunSynchronouslyFrame<TValue, TStackFrame>.ExecuteWithThreadLocal(frame, processingResult);

  /// <summary>
  /// Same wrapping for the spin-then-blocking-wait child result.
  /// </summary>
  private static RunSynchronouslyFrame<TValue, TStackFrame> FromSpinThenBlockingWait(
    [NotNull] SpinThenBlockingWaitFrame<TValue, TStackFrame> processingResult,
    [CanBeNull] IStackFrame<TStackFrame> frame
  ) => RunSynchronouslyFrame<TValue, TStackFrame>.SpinThenBlockingWait(frame, processingResult);
}
