/*
 * Turns a frame the classifier marks as a ManualResetEventSlim wait into its own
 * ManualResetEventSlimWaitFrame.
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
  internal sealed class ManualResetEventSlimWaitFramesProcessor<TValue, TStackFrame> : AsyncFramesProcessorBase<ManualResetEventSlimWaitFrame<TValue, TStackFrame>, TValue, TStackFrame>
    where TValue : class
  {
    public override bool Matches([NotNull] IAsyncFramesClassifier classifier, IStackFrame<TStackFrame> frame)
    {
      return classifier.IsManualResetEventSlimWait(frame);
    }

    protected override ProcessorPlan<TValue, TStackFrame> BuildPlan(AsyncStackParsingContext<TValue, TStackFrame> context, [NotNull] IStackFrame<TStackFrame> frame, ProcessorPayload<TValue, TStackFrame> payload)
    {
      // The plan holds only the factory, with no processors or fallback registered, so the entry
      // is built from this frame alone.
      return ProcessorPlan.Create(
        () => new ManualResetEventSlimWaitFrame<TValue, TStackFrame>(frame)).Build();
    }
  }
}
