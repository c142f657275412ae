/*
 * Maps a ContinueWith task continuation run frame to a ContinueWithTaskContinuation through a
 * processor plan. The plan's factory yields an empty continuation. Two registry processors,
 * inline-if-possible-or-else-queue and run-continuations, each get a converter that wraps their
 * frame into the inline or the run-continuations variant.
 */
using Autofac;
using JetBrains;
using JetBrains.Annotations;
using Mono.Debugging.Async.Parser.Entries;
using Mono.Debugging.Async.Parser.Processors.Base;
using Mono.Debugging.Async.Parser.Processors.Plan;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;

namespace Mono.Debugging.Async.Parser.Processors.Continuations
{
    [DebuggerSessionComponent]
    internal sealed class ContinueWithTaskContinuationRunProcessor<TValue, TStackFrame> :
        AsyncFramesProcessorBase<ContinuationFrame<TValue, TStackFrame>, TValue, TStackFrame>,
        ITaskContinuationProcessor<TValue, TStackFrame>
        where TValue : class
    {
        public override bool Matches(IAsyncFramesClassifier classifier, IStackFrame<TStackFrame> frame) =>
            classifier.IsContinueWithTaskContinuationRun(frame);

        /// <summary>
        /// The factory lambda defers building the empty result until the plan needs it. Each To's
        /// type argument is the frame type the named processor returns, and every converter
        /// produces a ContinueWithTaskContinuation.
        /// </summary>
        protected override ProcessorPlan<TValue, TStackFrame> BuildPlan(
            AsyncStackParsingContext<TValue, TStackFrame> context,
            IStackFrame<TStackFrame> frame,
            ProcessorPayload<TValue, TStackFrame> payload) =>
            ProcessorPlan.Create<TValue, TStackFrame>(() => ContinueWithTaskContinuation<TValue, TStackFrame>.Empty(frame))
                .To<ContinuationFrame<TValue, TStackFrame>>(
                    context.Registry.InlineIfPossibleOrElseQueueProcessor,
                    inner => FromInlineIfPossibleOrElseQueue(inner, frame))
                .To<RunContinuationsFrame<TValue, TStackFrame>>(
                    context.Registry.RunContinuationsProcessor,
                    continuations => FromRunContinuations(continuations, frame))
                .Build();

        [NotNull]
        private static ContinueWithTaskContinuation<TValue, TStackFrame>
            FromInlineIfPossibleOrElseQueue(
                [NotNull] ContinuationFrame<TValue, TStackFrame> inner,
                [CanBeNull] IStackFrame<TStackFrame> frame)
        {
            // Only a TaskContinuationFrame becomes an inline continuation;
            // InlineIfPossibleOrElseQueueProcessor produces one when it reaches an
            // ExecuteWithThreadLocal frame. Its NoContinuationFrame default, or any other
            // continuation frame, maps to Empty.
            if (inner is TaskContinuationFrame<TValue, TStackFrame> continuationFrame)
            {
                return ContinueWithTaskContinuation<TValue, TStackFrame>.Inline(frame, continuationFrame);
            }

            return ContinueWithTaskContinuation<TValue, TStackFrame>.Empty(frame);
        }

        [NotNull]
        private static ContinueWithTaskContinuation<TValue, TStackFrame>
            FromRunContinuations(
                [NotNull] RunContinuationsFrame<TValue, TStackFrame> runContinuations,
                [CanBeNull] IStackFrame<TStackFrame> frame) =>
            ContinueWithTaskContinuation<TValue, TStackFrame>.RunContinuations(frame,
                runContinuations);
    }
}
