/*
 * Resolves a run-or-schedule-action frame whose continuation is a plain delegate by inspecting the
 * frame directly above. Scheduling and throw-async frames there are treated as no continuation.
 * Otherwise the next processor decides the result: a MoveNextRunnerRunProcessor match becomes a
 * state machine continuation, and anything else becomes an action continuation.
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
    internal sealed class RunOrScheduleActionWithActionProcessor<TValue, TStackFrame> :
        ITaskContinuationProcessor<TValue, TStackFrame>
        where TValue : class
    {
        public bool Matches(IAsyncFramesClassifier classifier, IStackFrame<TStackFrame> frame) =>
            classifier.IsAwaitTaskContinuationRunOrScheduleActionWithAction(frame);

        public ContinuationFrame<TValue, TStackFrame> Process(
            AsyncStackParsingContext<TValue, TStackFrame> context,
            IStackFrame<TStackFrame> frame,
            ProcessorPayload<TValue, TStackFrame> payload)
        {
            var nextFrame = context.TryGetFrame(frame.Index - 1);
            // A missing next frame, or one on the scheduled path or in either throw-async method,
            // ends here with a NoContinuationFrame.
            if (nextFrame == null ||
                context.Classifier.IsAwaitTaskContinuationRunOrScheduleActionScheduledPathFrame(nextFrame) ||
                context.Classifier.IsTaskThrowAsync(nextFrame) ||
                context.Classifier.IsAwaitTaskContinuationThrowAsyncIfNecessary(nextFrame))
            {
                return new NoContinuationFrame<TValue, TStackFrame>(frame);
            }

            // Unlike the other processors, the lookup starts at the next frame itself rather than
            // one index further; from frame 6, the search begins at frame 5.
            var processor = context.GetNextProcessor(nextFrame.Index);
            if (processor == null)
            {
                // With no processor found, the next frame still counts as the action frame, just
                // without an inner continuation.
                return new ActionContinuationFrame<TValue, TStackFrame>(
                    frame, nextFrame, null, null, context);
            }

            // The runner is called directly with the frame it matched and an empty payload, so its
            // result can be wrapped as a state machine continuation instead of a plain action.
            if (processor.Processor is MoveNextRunnerRunProcessor<TValue, TStackFrame> moveNextRunner)
            {
                return new StateMachineContinuationFrame<TValue, TStackFrame>(
                    frame, moveNextRunner.Process(context, processor.Frame, ProcessorPayload<TValue, TStackFrame>.Empty));
            }

            return new ActionContinuationFrame<TValue, TStackFrame>(
                frame, nextFrame, null, processor.Process(context), context);
        }

        /// <summary>
        /// Untyped interface member that forwards to the typed Process.
        /// </summary>
        AsyncInfrastructureFrame<TValue, TStackFrame>
            IAsyncFramesProcessor<TValue, TStackFrame>.Process(
                AsyncStackParsingContext<TValue, TStackFrame> context,
                IStackFrame<TStackFrame> frame, ProcessorPayload<TValue, TStackFrame> payload) =>
            Process(context, frame, payload);
    }
}
