/*
 * Turns a frame the classifier reports as an await-task-continuation callback run into a
 * continuation frame describing what that callback invoked. Process first obtains a
 * TaskActionProcessor, either handed over in the payload or built from the delegate stored on the
 * frame's this object, and scans the frames above for one that matches that delegate. When there
 * is no processor or nothing matches, it falls back to the frame directly above, stepping over an
 * ExecutionContext run frame when one sits in between. Each frame found is paired with whatever
 * the next processor further up yields.
 */
using Autofac;
using JetBrains;
using JetBrains.Annotations;
using Mono.Debugging.Async.Parser.Entries;
using Mono.Debugging.Async.Parser.Processors.Base;
using Mono.Debugging.Async.Parser.Processors.Plan;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators;
using Mono.Debugging.Client.CallStacks;

namespace Mono.Debugging.Async.Parser.Processors.Continuations
{
    [DebuggerSessionComponent]
    internal sealed class AwaitTaskContinuationRunCallbackProcessor<TValue, TStackFrame> :
        ITaskContinuationProcessor<TValue, TStackFrame>
        where TValue : class
    {
        public bool Matches(IAsyncFramesClassifier classifier, IStackFrame<TStackFrame> frame) =>
            classifier.IsAwaitTaskContinuationRunCallback(frame);

        public ContinuationFrame<TValue, TStackFrame> Process(
            AsyncStackParsingContext<TValue, TStackFrame> context,
            IStackFrame<TStackFrame> frame,
            ProcessorPayload<TValue, TStackFrame> payload)
        {
            // A processor supplied in the payload takes priority; otherwise one is built from this
            // frame, and a null result simply makes FindFromProcessor return null.
            var actionProcessor = payload.ActionProcessor ?? CreateProcessorForAction(context, frame);

            // The delegate-based search is tried first; the fallback returns a non-null frame on
            // every path, so Process never returns null.
            return FindFromProcessor(context, frame, actionProcessor) ??
                   FindFromNextFrame(context, frame, context.TryGetFrame(frame.Index - 1));
        }

        /// <summary>
        /// Explicit implementation of the untyped interface that forwards to the typed Process, so
        /// both call paths give the same frame.
        /// </summary>
        AsyncInfrastructureFrame<TValue, TStackFrame>
            IAsyncFramesProcessor<TValue, TStackFrame>.Process(
                AsyncStackParsingContext<TValue, TStackFrame> context,
                IStackFrame<TStackFrame> frame,
                ProcessorPayload<TValue, TStackFrame> payload) => Process(context, frame, payload);

        [CanBeNull]
        private static ContinuationFrame<TValue, TStackFrame> FindFromProcessor(
            [NotNull] AsyncStackParsingContext<TValue, TStackFrame> context,
            [NotNull] IStackFrame<TStackFrame> frame,
            [CanBeNull] TaskActionProcessor<TValue, TStackFrame> processor)
        {
            if (processor == null)
            {
                return null;
            }

            // The search starts one index below this frame and moves upward, and the first
            // matching frame wins. For example, from frame 5 the scan starts at 4, and if frame 2
            // matches, the inner processor is looked up from index 1.
            foreach (var f in context.EnumerateFramesAboveStartingFrom(frame.Index - 1))
            {
                if (processor.Matches(context.Classifier, f))
                {
                    var next = context.GetNextProcessor(f.Index - 1);
                    return new ActionContinuationFrame<TValue, TStackFrame>(
                        frame, f, processor.Action, next?.Process(context), context);
                }
            }

            return null;
        }

        [NotNull]
        private static ContinuationFrame<TValue, TStackFrame> FindFromNextFrame(
            [NotNull] AsyncStackParsingContext<TValue, TStackFrame> context,
            [NotNull] IStackFrame<TStackFrame> frame,
            [CanBeNull] IStackFrame<TStackFrame> nextFrame)
        {
            if (nextFrame == null)
            {
                return new NoContinuationFrame<TValue, TStackFrame>(frame);
            }

            // When the next frame is ExecutionContext's internal run, the frame one index further
            // becomes the action frame. For example, from frame 5 with the run frame at 4, frame 3
            // is used and the inner lookup starts at 2.
            if (context.Classifier.IsExecutionContextRunInternal(nextFrame))
            {
                var realUnscheduledFrame = context.TryGetFrame(nextFrame.Index - 1);
                if (realUnscheduledFrame != null)
                {
                    var next = context.GetNextProcessor(realUnscheduledFrame.Index - 1);
                    return new ActionContinuationFrame<TValue, TStackFrame>(
                        frame, realUnscheduledFrame, null, next?.Process(context), context);
                }

                return new NoContinuationFrame<TValue, TStackFrame>(frame);
            }

            // Otherwise the adjacent frame itself is taken as the action frame, with no delegate
            // value attached.
            var processor = context.GetNextProcessor(nextFrame.Index - 1);
            return new ActionContinuationFrame<TValue, TStackFrame>(
                frame, nextFrame, null, processor?.Process(context), context);
        }

        [CanBeNull]
        private static TaskActionProcessor<TValue, TStackFrame> CreateProcessorForAction(
            [NotNull] AsyncStackParsingContext<TValue, TStackFrame> context,
            [NotNull] IStackFrame<TStackFrame> frame)
        {
            // Each ?. step yields null when the this reference is missing or cannot be read as an
            // await-task-continuation, and any null here ends in a null processor.
            var decorator = frame.TryGetThisReference<TValue, TStackFrame>()
                ?.AsTypedObjectSafeNoThrow<AwaitTaskContinuationDecorator<TValue>, TValue>(context.Options);

            var actionValue = decorator?.GetAction();
            if (actionValue == null)
            {
                return null;
            }

            // The matcher may not be creatable for this delegate value; then no processor is built
            // and Process relies on FindFromNextFrame.
            var matcher = Async.Parser.FrameMatchers.MethodFrameMatcher<TValue, TStackFrame>.TryCreate(
                actionValue, context.Options);
            if (matcher != null)
            {
                return new TaskActionProcessor<TValue, TStackFrame>(matcher, frame, actionValue);
            }

            return null;
        }
    }
}
