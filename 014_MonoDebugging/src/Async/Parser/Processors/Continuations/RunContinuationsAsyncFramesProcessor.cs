/*
 * Builds a RunContinuationsFrame for frames the classifier reports as running or finishing task
 * continuations. The plan's factory gives a frame with no inner continuation. A nested frame
 * matched by this same processor is rebased onto the current frame. Results from the state machine
 * wrapper, task promise completion and general continuation processors are each stored as this
 * frame's continuation. The three FromContinuation overloads are chosen at compile time by the
 * lambda parameter type that each step declares.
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
    internal sealed class RunContinuationsAsyncFramesProcessor<TValue, TStackFrame> :
        AsyncFramesProcessorBase<RunContinuationsFrame<TValue, TStackFrame>, TValue, TStackFrame>
        where TValue : class
    {
        /// <summary>
        /// Both the run and the finish variants produce the same frame shape.
        /// </summary>
        public override bool Matches(IAsyncFramesClassifier classifier, IStackFrame<TStackFrame> frame) =>
            classifier.IsRunContinuations(frame) ||
            classifier.IsFinishContinuations(frame);

        /// <summary>
        /// Passing this makes the processor its own target for the direct step, so an inner
        /// RunContinuationsFrame is rebased onto the current frame rather than wrapped as a
        /// continuation.
        /// </summary>
        protected override ProcessorPlan<TValue, TStackFrame> BuildPlan(
            AsyncStackParsingContext<TValue, TStackFrame> context,
            IStackFrame<TStackFrame> frame,
            ProcessorPayload<TValue, TStackFrame> payload) =>
            ProcessorPlan.Create<TValue, TStackFrame>(() => new RunContinuationsFrame<TValue, TStackFrame>(frame, null))
                .DirectOnly<RunContinuationsFrame<TValue, TStackFrame>>(
                this, runContinuations => runContinuations.Rebase(frame))
            .ToMany<StateMachineWrapperFrame<TValue, TStackFrame>>(
                context.Registry.StateMachineWrapperProcessors,
                wrapperFrame => FromContinuation(wrapperFrame, frame))
            .To<TaskPromiseCompletionFrame<TValue, TStackFrame>>(
                context.Registry.TaskPromiseCompletionProcessor,
                completion => FromContinuation(completion, frame))
            .ToMany<ContinuationFrame<TValue, TStackFrame>>(
                context.Registry.ContinuationsProcessors,
                continuation => FromContinuation(continuation, frame))
            .Build();

        private static RunContinuationsFrame<TValue, TStackFrame>
            FromContinuation(
                [NotNull] StateMachineWrapperFrame<TValue, TStackFrame> wrapperFrame,
                [CanBeNull] IStackFrame<TStackFrame> frame)
        {
            // A state machine wrapper is first turned into a StateMachineContinuationFrame before
            // RunContinuationsFrame stores it.
            var continuationFrame = new StateMachineContinuationFrame<TValue, TStackFrame>(frame, wrapperFrame);
            return new RunContinuationsFrame<TValue, TStackFrame>(frame, continuationFrame);
        }

        private static RunContinuationsFrame<TValue, TStackFrame>
            FromContinuation(
                [NotNull] TaskPromiseCompletionFrame<TValue, TStackFrame> completionFrame,
                [CanBeNull] IStackFrame<TStackFrame> frame)
        {
            // Likewise, a promise completion becomes a TaskCompletionActionFrame before it is
            // stored.
            var continuationFrame = new TaskCompletionActionFrame<TValue, TStackFrame>(frame, completionFrame);
            return new RunContinuationsFrame<TValue, TStackFrame>(frame, continuationFrame);
        }

        private static RunContinuationsFrame<TValue, TStackFrame>
            FromContinuation(
                [NotNull] ContinuationFrame<TValue, TStackFrame> continuationFrame,
                [CanBeNull] IStackFrame<TStackFrame> frame)
        {
            // A frame from ContinuationsProcessors is already a continuation and is stored
            // unchanged.
            return new RunContinuationsFrame<TValue, TStackFrame>(frame, continuationFrame);
        }
    }
}
