/*
 * Recognizes task-completion-source completion frames and plans their replacement with
 * TaskCompletionSourceCompletionFrame. The plan either re-bases a result produced by this same
 * processor onto the current frame or wraps the result of the registry's
 * TaskPromiseCompletionProcessor. It also implements IPromiseCompletionProcessor, so it can be
 * handed around wherever that interface is expected.
 */
using JetBrains.Annotations;
using Mono.Debugging.Async.Parser.Entries;
using Mono.Debugging.Async.Parser.Processors.Base;
using Mono.Debugging.Async.Parser.Processors.Plan;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;

namespace Mono.Debugging.Async.Parser.Processors
{
  /// <summary>
  /// Task completion processor which finds 
  /// <see cref="IAsyncFramesClassifier.IsTaskCompletionSourceCompletion"/>  
  /// and replaces it with 
  /// <see cref="TaskCompletionSourceCompletionFrame{TValue,TStackFrame}"/> 
  /// </summary>
  [DebuggerSessionComponent]
  sealed class TaskCompletionSourceCompletionProcessor<TValue, TStackFrame>
    : AsyncFramesProcessorBase<PromiseCompletionFrame<TValue, TStackFrame>, TValue, TStackFrame>,
      IPromiseCompletionProcessor<TValue, TStackFrame>
    where TValue : class
  {
    /// <summary>
    /// Recognition depends only on the classifier's task-completion-source completion check.
    /// </summary>
    public override bool Matches([NotNull] IAsyncFramesClassifier classifier, [NotNull] IStackFrame<TStackFrame> frame)
      => classifier.IsTaskCompletionSourceCompletion(frame);

    /// <summary>
    /// The DirectOnly mapping casts to TaskCompletionSourceCompletionFrame, relying on results from
    /// this processor being that concrete type, which the Create factory produces. The To step
    /// keeps the promise completion as the inner value of the new frame.
    /// </summary>
    protected override ProcessorPlan<TValue, TStackFrame> BuildPlan(
      AsyncStackParsingContext<TValue, TStackFrame> context,
      [NotNull] IStackFrame<TStackFrame> frame,
      ProcessorPayload<TValue, TStackFrame> payload)
      => ProcessorPlan
         .Create(() => new TaskCompletionSourceCompletionFrame<TValue, TStackFrame>(frame, null))
         .DirectOnly(
           this,
           completion => ((TaskCompletionSourceCompletionFrame<TValue, TStackFrame>)completion).Rebase(frame))
         .To(
           context.Registry.TaskPromiseCompletionProcessor,
           completion => new TaskCompletionSourceCompletionFrame<TValue, TStackFrame>(frame, completion))
         .Build();
  }
}
