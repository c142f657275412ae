/*
 * Recognizes Task.Run frames and plans a TaskRunFrame for them. Besides re-basing a result from
 * this same processor, the plan lists two downstream processors from the registry.
 * StartNewProcessor feeds a start-new shaped frame, and UnwrapPromiseProcessor feeds an
 * unwrap-promise shaped frame. Each is paired with its own TaskRunFrame factory.
 */
using JetBrains.Annotations;
using Mono.Debugging.Async.Parser.Entries;
using Mono.Debugging.Async.Parser.Processors.Base;
using Mono.Debugging.Async.Parser.Processors.Plan;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators.Task;

namespace Mono.Debugging.Async.Parser.Processors
{
  [DebuggerSessionComponent]
  sealed class TaskRunProcessor<TValue, TStackFrame> : AsyncFramesProcessorBase<TaskRunFrame<TValue, TStackFrame>, TValue, TStackFrame>
    where TValue : class
  {

    public override bool Matches([NotNull] IAsyncFramesClassifier classifier, [NotNull] IStackFrame<TStackFrame> frame)
      => classifier.IsTaskRun(frame);

    /// <summary>
    /// Create builds an empty TaskRunFrame not tied to the current frame. The two To steps are
    /// listed in order, start-new before unwrap-promise, and each has its own factory.
    /// </summary>
    protected override ProcessorPlan<TValue, TStackFrame> BuildPlan(
      [NotNull] AsyncStackParsingContext<TValue, TStackFrame> context,
      [NotNull] IStackFrame<TStackFrame> frame,
      ProcessorPayload<TValue, TStackFrame> payload)
      => ProcessorPlan
         .Create(() => TaskRunFrame<TValue, TStackFrame>.Empty())
         .DirectOnly(
           this,
           taskRun => taskRun.Rebase(frame))
         .To(
           context.Registry.StartNewProcessor,
           startNew => TaskRunFrame<TValue, TStackFrame>.StartNew(frame, startNew))
         .To(
           context.Registry.UnwrapPromiseProcessor,
           unwrapPromise => TaskRunFrame<TValue, TStackFrame>.UnwrapPromise(frame, unwrapPromise))
         .Build();
  }
}
