/*
 * Recognizes frames the classifier marks as ContinueWhenAll or as its implementation method, and
 * describes how to turn each one into a ContinueWhenAllFrame. The plan starts from a factory that
 * builds an empty entry for the frame. It then lists three sources a result may come from: a
 * result of this same processor, which is rebased onto the current frame; the shared
 * ContinueWhenAll logic processor; and the ContinueWith processor. Results from the last two are
 * wrapped around the current frame.
 */
using JetBrains.Annotations;
using Mono.Debugging.Async.Parser.Entries;
using Mono.Debugging.Async.Parser.Processors.Base;
using Mono.Debugging.Async.Parser.Processors.Plan;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators.List;
using Mono.Debugging.Evaluation;

namespace Mono.Debugging.Async.Parser.Processors
{
  [DebuggerSessionComponent]
  internal sealed class ContinueWhenAllProcessor<TValue, TStackFrame> : AsyncFramesProcessorBase<ContinueWhenAllFrame<TValue, TStackFrame>, TValue, TStackFrame>
    where TValue : class
  {
    public override bool Matches([NotNull] IAsyncFramesClassifier classifier, IStackFrame<TStackFrame> frame)
    {
      // The public entry point and its implementation method map to the same processor.
      return classifier.IsContinueWhenAll(frame) || classifier.IsContinueWhenAllImpl(frame);
    }

    protected override ProcessorPlan<TValue, TStackFrame> BuildPlan(AsyncStackParsingContext<TValue, TStackFrame> context, [NotNull] IStackFrame<TStackFrame> frame, ProcessorPayload<TValue, TStackFrame> payload)
    {
      return ProcessorPlan.Create(
        () => ContinueWhenAllFrame<TValue, TStackFrame>.Empty(frame))
        .DirectOnly(
          this,
          continueWhenAll => continueWhenAll.Rebase(frame))
        .To(context.Registry.CommonCwAllLogicProcessor,
          commonCwAll => ContinueWhenAllFrame<TValue, TStackFrame>.CommonCwAll(frame, commonCwAll))
        .To(context.Registry.ContinueWithProcessor,
          continuation => ContinueWhenAllFrame<TValue, TStackFrame>.ContinueWith(frame, continuation))
        .Build();
    }
  }
}
