/*
 * Resolves an inline-if-possible-or-else-queue frame by delegating through a plan to the
 * ExecuteWithThreadLocal processor and wrapping that result in a TaskContinuationFrame. The plan's
 * factory supplies a NoContinuationFrame for this frame, which
 * ContinueWithTaskContinuationRunProcessor turns into an empty continuation.
 */
using Autofac;
using JetBrains.Annotations;
using Mono.Debugging.Async.Parser.Entries;
using Mono.Debugging.Async.Parser.Processors.Base;
using Mono.Debugging.Async.Parser.Processors.Plan;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;

namespace Mono.Debugging.Async.Parser.Processors.Continuations
{
    [DebuggerSessionComponent]
    internal sealed class
        InlineIfPossibleOrElseQueueProcessor<TValue, TStackFrame> : 
        AsyncFramesProcessorBase<ContinuationFrame<TValue, TStackFrame>, TValue, TStackFrame>,
        ITaskContinuationProcessor<TValue, TStackFrame>
        where TValue : class
    {
        public override bool Matches(IAsyncFramesClassifier classifier, IStackFrame<TStackFrame> frame) =>
            classifier.IsInlineIfPossibleOrElseQueue(frame);

        protected override ProcessorPlan<TValue, TStackFrame> BuildPlan(
            AsyncStackParsingContext<TValue, TStackFrame> context,
            IStackFrame<TStackFrame> frame,
            ProcessorPayload<TValue, TStackFrame> payload) =>
            ProcessorPlan.Create<TValue, TStackFrame>(() => new NoContinuationFrame<TValue, TStackFrame>(frame))
                .To<ExecuteWithThreadLocalFrame<TValue, TStackFrame>>(
                    context.Registry.ExecuteWithThreadLocalProcessor,
                    executeWithThreadLocal => FromExecuteWithThreadLocal(executeWithThreadLocal, frame))
                .Build();

        /// <summary>
        /// Pairs this frame with the ExecuteWithThreadLocal result; the frame may be null per its
        /// annotation and is passed through unchanged.
        /// </summary>
        private static TaskContinuationFrame<TValue, TStackFrame> FromExecuteWithThreadLocal(
            [NotNull] ExecuteWithThreadLocalFrame<TValue, TStackFrame> executeWithThreadLocalFrame,
            [CanBeNull] IStackFrame<TStackFrame> frame)
        {
            return new TaskContinuationFrame<TValue, TStackFrame>(frame, executeWithThreadLocalFrame);
        }
    }
}
