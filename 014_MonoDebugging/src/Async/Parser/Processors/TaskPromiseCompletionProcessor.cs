/*
 * Recognizes task promise completion frames and plans a TaskPromiseCompletionFrame that carries
 * the task being completed. The task is read once from the frame's this reference and is shared by
 * the bare factory and the continuation-backed shape. The continuation-backed shape wraps the
 * result of the registry's RunContinuationsProcessor.
 */
using JetBrains.Annotations;
using Mono.Debugging.Async.Parser.Entries;
using Mono.Debugging.Async.Parser.Processors.Base;
using Mono.Debugging.Async.Parser.Processors.Plan;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators.Task;
using Mono.Debugging.Client.CallStacks;

namespace Mono.Debugging.Async.Parser.Processors
{
  [DebuggerSessionComponent]
  sealed class TaskPromiseCompletionProcessor<TValue, TStackFrame> : AsyncFramesProcessorBase<TaskPromiseCompletionFrame<TValue, TStackFrame>, TValue, TStackFrame>
    where TValue : class
  {
    public override bool Matches([NotNull] IAsyncFramesClassifier classifier, [NotNull] IStackFrame<TStackFrame> frame)
      => classifier.IsTaskPromiseCompletion(frame);

    protected override ProcessorPlan<TValue, TStackFrame> BuildPlan(
      [NotNull] AsyncStackParsingContext<TValue, TStackFrame> context,
      [NotNull] IStackFrame<TStackFrame> frame,
      ProcessorPayload<TValue, TStackFrame> payload)
    {
      // The this reference is read as a TaskDecorator using the session's options; because of the
      // null-conditional chain, thisTask is null when there is no frame or no this reference.
      var thisTask = frame
                    ?.TryGetThisReference<TValue, TStackFrame>()
                    ?.AsTypedObjectSafeNoThrow<TaskDecorator<TValue>, TValue>(context.Options);
      // The same thisTask is captured by both lambdas, so the bare frame and the
      // continuation-backed frame describe the same task.
      return ProcessorPlan
             .Create(() => new TaskPromiseCompletionFrame<TValue, TStackFrame>(frame, thisTask))
             .DirectOnly(
               this,
               completion => completion.Rebase(frame))
             .To(
               context.Registry.RunContinuationsProcessor,
               continuations => new TaskPromiseCompletionFrame<TValue, TStackFrame>(frame, thisTask, continuations))
             .Build();
    }
  }
}
