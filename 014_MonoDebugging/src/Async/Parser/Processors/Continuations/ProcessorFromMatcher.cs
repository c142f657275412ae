/*
 * Abstract base for processors whose frame test is delegated entirely to an IFrameMatcher given at
 * construction. Subclasses supply only the typed Process, and the explicit interface member
 * forwards the untyped Process to it.
 */
using Mono.Debugging.Async.Parser.Entries;
using Mono.Debugging.Async.Parser.FrameMatchers;
using Mono.Debugging.Async.Parser.Processors.Base;
using Mono.Debugging.Backend.CallStacks;

namespace Mono.Debugging.Async.Parser.Processors.Continuations
{
    internal abstract class ProcessorFromMatcher<TAsyncFrame, TValue, TStackFrame> :
        IAsyncFramesProcessor<TAsyncFrame, TValue, TStackFrame>
        where TAsyncFrame : AsyncInfrastructureFrame<TValue, TStackFrame>
        where TValue : class
    {
        /// <summary>
        /// Set once in the constructor and dereferenced by Matches without a check, so a null
        /// matcher fails at the first Matches call.
        /// </summary>
        private IFrameMatcher<TStackFrame> matcher;

        protected ProcessorFromMatcher(IFrameMatcher<TStackFrame> matcher)
        {
            this.matcher = matcher;
        }

        public abstract TAsyncFrame Process(
            AsyncStackParsingContext<TValue, TStackFrame> context,
            IStackFrame<TStackFrame> frame, ProcessorPayload<TValue, TStackFrame> payload);

        public bool Matches(IAsyncFramesClassifier classifier, IStackFrame<TStackFrame> frame) =>
            matcher.Matches(classifier, frame);

        AsyncInfrastructureFrame<TValue, TStackFrame>
            IAsyncFramesProcessor<TValue, TStackFrame>.Process(
                AsyncStackParsingContext<TValue, TStackFrame> context,
                IStackFrame<TStackFrame> frame, ProcessorPayload<TValue, TStackFrame> payload) =>
            Process(context, frame, payload);
    }
}
