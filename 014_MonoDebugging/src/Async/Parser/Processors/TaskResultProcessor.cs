/*
 * Recognizes frames that fetch a task's result and plans a TaskGetResultFrame for them. The plan
 * gives an empty result frame for the current frame, re-bases a result from this same processor,
 * or wraps a wait produced by the registry's TaskWaitProcessor.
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
  sealed class TaskResultProcessor<TValue, TStackFrame> : AsyncFramesProcessorBase<TaskGetResultFrame<TValue, TStackFrame>, TValue, TStackFrame>
    where TValue : class
  {
    /// <summary>
    /// Accepts either the Result getter frame or the core get-result frame, so both entry points
    /// lead to one plan.
    /// </summary>
    public override bool Matches([NotNull] IAsyncFramesClassifier classifier, [NotNull] IStackFrame<TStackFrame> frame)
      => classifier.IsTaskResultGetter(frame) || classifier.IsTaskGetResultCore(frame);
    
    /// <summary>
    /// Create uses Empty(frame), so even the bare shape stays tied to the current frame.
    /// </summary>
    protected override ProcessorPlan<TValue, TStackFrame> BuildPlan(
      AsyncStackParsingContext<TValue, TStackFrame> context,
      [NotNull] IStackFrame<TStackFrame> frame,
      ProcessorPayload<TValue, TStackFrame> payload)
      => ProcessorPlan
         .Create(() => TaskGetResultFrame<TValue, TStackFrame>.Empty(frame))
         .DirectOnly(
           this, 
           result => result.Rebase(frame))
         .To(
           context.Registry.TaskWaitProcessor,
           wait => TaskGetResultFrame<TValue, TStackFrame>.Wait(frame, wait))
         .Build();
  }
}
