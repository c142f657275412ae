/*
 * Matches any frame that the classifier reports as a state machine MoveNext, leaving the decision
 * wholly to the classifier.
 */
using Mono.Debugging.Async.Parser;
using Mono.Debugging.Backend.CallStacks;

namespace Mono.Debugging.Async.Parser.FrameMatchers
{
  internal sealed class StateMachineMoveNextMatcher<TStackFrame> : IFrameMatcher<TStackFrame>
  {
    public bool Matches(IAsyncFramesClassifier classifier, IStackFrame<TStackFrame> frame) => classifier.IsStateMachineMoveNext(frame);
  }
}
