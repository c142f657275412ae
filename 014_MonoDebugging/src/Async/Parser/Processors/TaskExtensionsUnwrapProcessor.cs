/*
 * Recognizes task-extensions unwrap frames and plans an UnwrapFrame for them. The plan starts from
 * an empty UnwrapFrame, re-bases a result from this same processor onto the current frame, or
 * builds an unwrap-promise frame around a result from the registry's UnwrapPromiseProcessor.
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
  sealed class TaskExtensionsUnwrapProcessor<TValue, TStackFrame> : AsyncFramesProcessorBase<UnwrapFrame<TValue, TStackFrame>, TValue, TStackFrame>
    where TValue : class
  {
    public override bool Matches([NotNull] IAsyncFramesClassifier classifier, [NotNull] IStackFrame<TStackFrame> frame)
      => classifier.IsTaskExtensionsUnwrap(frame);

    /// <summary>
    /// Unlike most sibling processors, the Create factory here builds an empty frame that is not
    /// tied to the current frame.
    /// </summary>
    protected override ProcessorPlan<TValue, TStackFrame> BuildPlan(
      AsyncStackParsingContext<TValue, TStackFrame> context,
      [NotNull] IStackFrame<TStackFrame> frame,
      ProcessorPayload<TValue, TStackFrame> payload)
      => ProcessorPlan
         .Create(() => UnwrapFrame<TValue, TStackFrame>.Empty())
         .DirectOnly(this, unwrap => unwrap.Rebase(frame))
         .To(
           context.Registry.UnwrapPromiseProcessor,
           unwrapPromise => UnwrapFrame<TValue, TStackFrame>.UnwrapPromise(frame, unwrapPromise))
         .Build();
  }
}
