/*
 * Recognizes frames the classifier marks as ContinueWhenAny or as its implementation method, and
 * turns them into a ContinueWhenAnyFrame. The plan begins with an empty entry for the frame. A
 * result of this same processor is rebased onto the frame. Results of the shared ContinueWhenAny
 * logic processor and of the ContinueWith processor are wrapped around it.
 */
using JetBrains.Annotations;
using Mono.Debugging.Async.Parser.Entries;
using Mono.Debugging.Async.Parser.Processors.Base;
using Mono.Debugging.Async.Parser.Processors.Plan;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;

namespace Mono.Debugging.Async.Parser.Processors
{
  [DebuggerSessionComponent]
  internal sealed class ContinueWhenAnyProcessor<TValue, TStackFrame> : AsyncFramesProcessorBase<ContinueWhenAnyFrame<TValue, TStackFrame>, TValue, TStackFrame>
    where TValue : class
  {
    public override bool Matches([NotNull] IAsyncFramesClassifier classifier, IStackFrame<TStackFrame> frame)
    {
      return classifier.IsContinueWhenAny(frame) || classifier.IsContinueWhenAnyImpl(frame);
    }

    protected override ProcessorPlan<TValue, TStackFrame> BuildPlan(AsyncStackParsingContext<TValue, TStackFrame> context, [NotNull] IStackFrame<TStackFrame> frame, ProcessorPayload<TValue, TStackFrame> payload)
    {
      // Every mapping receives the current frame, so the entry refers to this stack position
      // whichever source supplies the result.
      return
        ProcessorPlan.Create(
        () => ContinueWhenAnyFrame<TValue, TStackFrame>.Empty(frame))
        .DirectOnly(
          this,
          continueWhenAny => continueWhenAny.Rebase(frame))
        .To(context.Registry.CommonCwAnyLogicProcessor,
          commonCwAny => ContinueWhenAnyFrame<TValue, TStackFrame>.CommonCwAny(frame, commonCwAny))
        .To(context.Registry.ContinueWithProcessor, 
          continuation => ContinueWhenAnyFrame<TValue, TStackFrame>.ContinueWith(frame, continuation))
        .Build();
    }
  }
}
