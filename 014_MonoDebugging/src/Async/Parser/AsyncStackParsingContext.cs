/*
 * Holds the inputs for one async call-stack parse: the frames, the processor registry, the action
 * resolver, the classifier and the session's evaluation options. It also picks which processor
 * handles the next stretch of the stack. GetNextProcessor and GetNextTopLevelProcessor walk from a
 * starting frame index toward index 0 and pair the first matching processor with its frame. The
 * resulting ProcessorWithFrame then runs that processor against this same context.
 */
using JetBrains.Annotations;
using Mono.Debugging.Async.Parser.Entries;
using Mono.Debugging.Async.Parser.Processors;
using Mono.Debugging.Async.Parser.Processors.Base;
using Mono.Debugging.Async.Parser.TaskActionResolvers;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Client;
using Mono.Debugging.Client.DebuggerOptions;
using Mono.Debugging.Utils;
using System.Collections.Generic;
using System.Linq;

namespace Mono.Debugging.Async.Parser {
    public sealed class AsyncStackParsingContext<TValue, TStackFrame>
        where TValue : class {

        public AsyncStackParsingContext(
            [NotNull] DebuggerSession<TValue> session,
            [NotNull] IReadOnlyList<IStackFrame<TStackFrame>> frames,
            [NotNull] AsyncFramesProcessorsRegistry<TValue, TStackFrame> registry,
            [NotNull] AsyncActionResolver<TValue, TStackFrame> asyncActionResolver,
            [NotNull] IAsyncFramesClassifier classifier
        ) {
            Frames = frames;
            Registry = registry;
            AsyncActionResolver = asyncActionResolver;
            Classifier = classifier;
            // Only the options are taken from the session; the session itself is not kept.
            Options = session.EvaluationOptions;
        }

        [NotNull]
        public IReadOnlyList<IStackFrame<TStackFrame>> Frames { get; }

        [NotNull]
        public AsyncFramesProcessorsRegistry<TValue, TStackFrame> Registry { get; }

        [NotNull]
        public AsyncActionResolver<TValue, TStackFrame> AsyncActionResolver { get; }

        [NotNull]
        public IAsyncFramesClassifier Classifier { get; }


        [NotNull]
        public IEvaluationOptions Options { get; }

        [CanBeNull]
        internal IStackFrame<TStackFrame> TryGetFrame(int frameIndex) {
            // An index outside 0..Count-1, such as -1 or Count, gives null instead of throwing.
            if (frameIndex < 0 || frameIndex >= this.Frames.Count) return null;
            return this.Frames[frameIndex];
        }

        /// <summary>
        /// Yields from startFrom down to index 0, so startFrom 2 gives frames 2, 1, 0. An empty
        /// frame list or a negative startFrom yields nothing.
        /// </summary>
        [NotNull]
        internal IEnumerable<IStackFrame<TStackFrame>> EnumerateFramesAboveStartingFrom(int startFrom) {
            if (this.Frames.Count == 0) yield break;
            for (int frameIndex = startFrom; frameIndex >= 0; frameIndex--) yield return this.Frames[frameIndex];
        }

        [CanBeNull]
        internal ProcessorWithFrame<TValue, TStackFrame> GetNextProcessor(
            int startingFrameIndex,
            [NotNull] params IAsyncFramesProcessor<TValue, TStackFrame>[] additionalProcessors)
            => this.GetNextProcessor(startingFrameIndex, this.Registry.All, additionalProcessors);

        [CanBeNull]
        internal ProcessorWithFrame<TValue, TStackFrame> GetNextProcessor(
            int startingFrameIndex,
            [NotNull] IEnumerable<IAsyncFramesProcessor<TValue, TStackFrame>> additionalProcessors)
            => this.GetNextProcessor(startingFrameIndex, this.Registry.All, additionalProcessors);

        /// <summary>
        /// Runs the same search as GetNextProcessor, but against the registry's TopLevel set
        /// instead of All.
        /// </summary>
        [CanBeNull]
        internal ProcessorWithFrame<TValue, TStackFrame> GetNextTopLevelProcessor(
            int startingFrameIndex,
            [NotNull] params IAsyncFramesProcessor<TValue, TStackFrame>[] additionalProcessors)
            => this.GetNextProcessor(startingFrameIndex, this.Registry.TopLevel, additionalProcessors);

        [CanBeNull]
        private ProcessorWithFrame<TValue, TStackFrame> GetNextProcessor(
            int startingFrameIndex,
            [NotNull] IEnumerable<IAsyncFramesProcessor<TValue, TStackFrame>> processors,
            [NotNull] IEnumerable<IAsyncFramesProcessor<TValue, TStackFrame>> additionalProcessors) {
            // Caller-supplied processors come first with nulls dropped, followed by the registry
            // set. Distinct keeps the first occurrence, so a processor in both lists keeps its
            // caller-given priority.
            var moveNextProcessors = additionalProcessors
                .Where(x => x != null)
                .Concat(processors)
                .Distinct()
                .ToArray();
            // Frame order outranks processor order. The nearest frame that any processor matches
            // wins, and within that frame the earliest processor in the merged list is chosen.
            foreach (var frame in EnumerateFramesAboveStartingFrom(startingFrameIndex)) {
                var processor = moveNextProcessors.FirstOrDefault(x => x.Matches(this.Classifier, frame));
                if (processor != null)
                    return new ProcessorWithFrame<TValue, TStackFrame>(processor, frame);
            }

            // No frame from the start index down to 0 matched any processor.
            return null;
        }
    }

    internal record ProcessorWithFrame<TValue, TStackFrame>([NotNull] IAsyncFramesProcessor<TValue, TStackFrame> Processor,
                                                            [NotNull] IStackFrame<TStackFrame> Frame)
        where TValue : class {
        [NotNull]
        public AsyncInfrastructureFrame<TValue, TStackFrame> Process([NotNull] AsyncStackParsingContext<TValue, TStackFrame> context) {
            // The processor receives the frame it matched during the search and an empty payload.
            return Processor.Process(context, Frame, ProcessorPayload<TValue, TStackFrame>.Empty);
        }
    }
}
