/*
 * Recognizes task schedule-and-start frames and plans a TaskScheduleAndStartFrame for them. The
 * plan gives an empty frame, re-bases a result from this same processor, or builds a frame from
 * the result of the registry's RunContinuationsProcessor.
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
  sealed class TaskScheduleAndStartProcessor<TValue, TStackFrame> : AsyncFramesProcessorBase<TaskScheduleAndStartFrame<TValue, TStackFrame>, TValue, TStackFrame>
    where TValue : class
  {
    public override bool Matches([NotNull] IAsyncFramesClassifier classifier, [NotNull] IStackFrame<TStackFrame> frame)
      => classifier.IsTaskScheduleAndStart(frame);

    /// <summary>
    /// The To step is the only downstream link; its result is passed to FromRunContinuations
    /// together with the current frame.
    /// </summary>
    protected override ProcessorPlan<TValue, TStackFrame> BuildPlan(
      [NotNull] AsyncStackParsingContext<TValue, TStackFrame> context,
      [NotNull] IStackFrame<TStackFrame> frame,
      ProcessorPayload<TValue, TStackFrame> payload)
      => ProcessorPlan
         .Create(() => TaskScheduleAndStartFrame<TValue, TStackFrame>.Empty())
         .DirectOnly(
           this,
           scheduleAndStart => scheduleAndStart.Rebase(frame))
         .To(
           context.Registry.RunContinuationsProcessor,
           next => TaskScheduleAndStartFrame<TValue, TStackFrame>.FromRunContinuations(frame, next))
         .Build();
  }
}
