/*
 * Recognizes spin-then-blocking-wait frames and builds a processor plan for how such a frame links
 * to the frames around it. BuildPlan offers three shapes of SpinThenBlockingWaitFrame. The Create
 * factory gives a bare frame. A nested SetOnInvokeMresInvokeProcessor can supply an action
 * continuation. The registry's ManualResetEventSlimWaitProcessor can supply a wait. The nested
 * processor is created on each call and holds the spin-wait frame, so the continuation it builds
 * points back to that frame.
 */
using System;
using JetBrains.Annotations;
using Mono.Debugging.Async.Parser.Entries;
using Mono.Debugging.Async.Parser.Processors.Base;
using Mono.Debugging.Async.Parser.Processors.Plan;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;

namespace Mono.Debugging.Async.Parser.Processors
{
  /// <summary>
  /// This Processors marks <see cref="IAsyncFramesClassifier.IsSpinThenBlockingWait"/> frames with processor for handling.
  /// </summary>
  [DebuggerSessionComponent]
  sealed class SpinThenBlockingWaitProcessor<TValue, TStackFrame> : AsyncFramesProcessorBase<SpinThenBlockingWaitFrame<TValue, TStackFrame>, TValue, TStackFrame>
    where TValue : class
  {
    /// <summary>
    /// Recognition is left wholly to the classifier's spin-then-blocking-wait check.
    /// </summary>
    public override bool Matches([NotNull] IAsyncFramesClassifier classifier, [NotNull] IStackFrame<TStackFrame> frame)
      => classifier.IsSpinThenBlockingWait(frame);

    protected override ProcessorPlan<TValue, TStackFrame> BuildPlan(
      [NotNull] AsyncStackParsingContext<TValue, TStackFrame> context,
      [NotNull] IStackFrame<TStackFrame> frame,
      ProcessorPayload<TValue, TStackFrame> payload)
    {
      // The nested processor is built per call so it can hold this particular frame; when frame is
      // null none is made and the DirectOnly step below is not added.
      var setOnInvokeMresInvokeProcessor = frame == null
                                             ? null
                                             : new SetOnInvokeMresInvokeProcessor(frame);
      var result = ProcessorPlan
                   .Create(() => new SpinThenBlockingWaitFrame<TValue, TStackFrame>(frame, continuation: null, manualResetEventSlimWait: null));
      if (setOnInvokeMresInvokeProcessor != null)
      {
        // If the nested processor returns a NoContinuationFrame instead of an
        // ActionContinuationFrame, the as-cast yields null and the frame is built with no
        // continuation.
        result.DirectOnly(
          setOnInvokeMresInvokeProcessor,
          action => new SpinThenBlockingWaitFrame<TValue, TStackFrame>(frame, continuation: action as ActionContinuationFrame<TValue, TStackFrame>, manualResetEventSlimWait: null));
      }

      // This step fills only the wait slot and leaves continuation null, so neither filled shape
      // carries both a continuation and a wait.
      result.To(
        context.Registry.ManualResetEventSlimWaitProcessor,
        manualResetEventSlimWait => new SpinThenBlockingWaitFrame<TValue, TStackFrame>(frame, continuation: null, manualResetEventSlimWait: manualResetEventSlimWait));


      return result.Build();
    }

    /// <summary>
    /// Matches set-on-invoke MRES invoke frames and turns them into continuation frames tied to the
    /// spin-wait frame captured at construction.
    /// </summary>
    private sealed class SetOnInvokeMresInvokeProcessor : IAsyncFramesProcessor<ContinuationFrame<TValue, TStackFrame>, TValue, TStackFrame>
    {
      private readonly IStackFrameInternal spinThenBlockingWaitFrame;

      public SetOnInvokeMresInvokeProcessor([NotNull] IStackFrameInternal spinThenBlockingWaitFrame) { this.spinThenBlockingWaitFrame = spinThenBlockingWaitFrame; }
      public bool Matches(IAsyncFramesClassifier classifier, IStackFrame<TStackFrame> frame)
        => classifier.IsSetOnInvokeMresInvoke(frame);

      /// <summary>
      /// Looks at the frame just before the matched one: for a matched frame at index 5 it asks the
      /// context for index 4. With no such frame it returns a NoContinuationFrame for the matched
      /// frame; otherwise it returns an ActionContinuationFrame whose first argument is the
      /// captured spin-wait frame and whose second is that previous frame.
      /// </summary>
      ContinuationFrame<TValue, TStackFrame> Process(AsyncStackParsingContext<TValue, TStackFrame> context, IStackFrame<TStackFrame> frame)
      {
        var prev = context.TryGetFrame(frame.Index - 1);
        return prev == null
                 ? (ContinuationFrame<TValue, TStackFrame>)new NoContinuationFrame<TValue, TStackFrame>(frame)
                 : new ActionContinuationFrame<TValue, TStackFrame>((IStackFrame<TStackFrame>)spinThenBlockingWaitFrame, prev, null, null, context);
      }

      /// <summary>
      /// Both explicit interface forms forward to the private Process and ignore the payload.
      /// </summary>
      AsyncInfrastructureFrame<TValue, TStackFrame> IAsyncFramesProcessor<TValue, TStackFrame>.Process(AsyncStackParsingContext<TValue, TStackFrame> context, IStackFrame<TStackFrame> frame, ProcessorPayload<TValue, TStackFrame> payload)
        => Process(context, frame);

      ContinuationFrame<TValue, TStackFrame> IAsyncFramesProcessor<ContinuationFrame<TValue, TStackFrame>, TValue, TStackFrame>.Process(AsyncStackParsingContext<TValue, TStackFrame> context, IStackFrame<TStackFrame> frame, ProcessorPayload<TValue, TStackFrame> payload)
        => Process(context, frame);
    }
  }
}
