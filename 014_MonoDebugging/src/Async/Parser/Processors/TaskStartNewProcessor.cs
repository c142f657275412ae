/*
 * Recognizes task start-new frames and plans a TaskStartNewFrame for them. The plan gives an empty
 * frame, re-bases a result from this same processor, or builds from a schedule-and-start result
 * from the registry. It also adds a Fallback that turns any other next frame into a frame through
 * FromOther.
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
  sealed class TaskStartNewProcessor<TValue, TStackFrame> : AsyncFramesProcessorBase<TaskStartNewFrame<TValue, TStackFrame>, TValue, TStackFrame>
    where TValue : class
  {
    /// <summary>
    /// Four start-new shapes are grouped here: the TaskFactory and TaskFactory1 variants, the
    /// internal task form and the future form. All four get the same plan.
    /// </summary>
    public override bool Matches([NotNull] IAsyncFramesClassifier classifier, [NotNull] IStackFrame<TStackFrame> frame)
      => classifier.IsTaskFactoryStartNew(frame) ||
         classifier.IsTaskFactory1StartNew(frame) ||
         classifier.IsTaskInternalStartNew(frame) ||
         classifier.IsFutureStartNew(frame);

    /// <summary>
    /// The To step handles results from ScheduleAndStartProcessor through FromScheduleAndStart.
    /// Fallback receives a next frame and passes it to FromOther with the current frame.
    /// </summary>
    protected override ProcessorPlan<TValue, TStackFrame> BuildPlan(
      [NotNull] AsyncStackParsingContext<TValue, TStackFrame> context,
      [NotNull] IStackFrame<TStackFrame> frame,
      ProcessorPayload<TValue, TStackFrame> payload)
      => ProcessorPlan
         .Create(() => TaskStartNewFrame<TValue, TStackFrame>.Empty())
         .DirectOnly(
           this,
           taskRun => taskRun.Rebase(frame))
         .To(
           context.Registry.ScheduleAndStartProcessor,
           next => TaskStartNewFrame<TValue, TStackFrame>.FromScheduleAndStart(frame, next))
         .Fallback(next => TaskStartNewFrame<TValue, TStackFrame>.FromOther(frame, next))
         .Build();
  }
}
