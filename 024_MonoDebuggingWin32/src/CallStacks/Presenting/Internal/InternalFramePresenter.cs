/*
 * Labels an internal runtime frame with a bracketed text chosen by its internal frame kind, and
 * wraps that label as a method-only signature presentation. The frameType argument only goes into
 * the error message when the frame is not an ICorInternalFrame.
 */
using System;
using Autofac;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Diagnostics;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Win32.Frames;

namespace Mono.Debugging.Win32.CallStacks.Presenting.Internal
{
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class InternalFramePresenter
  {
    public MethodSignaturePresentation CreatePresentation(
      [NotNull] IStackFrame<ICorFrame> stackFrame,
      ICorDebugFrameEx.CorFrameType frameType)
    {
      // The cast failure throws at once, so no frame of any other class reaches the switch.
      var corFrame = stackFrame.Frame as ICorInternalFrame
                     ?? throw new ArgumentException($"Inconsistent frame type: {frameType} for frame {stackFrame.Frame.GetType().Name}");

      var internalFrameType = corFrame.GetInternalFrameType();
      // Five stub kinds each get a fixed label. Any other kind passes an empty string to
      // ForMethod.
      var presentation = internalFrameType switch
      {
        CorDebugInternalFrameType.STUBFRAME_M2U => "[Managed to Native Transition]",
        CorDebugInternalFrameType.STUBFRAME_U2M => "[Native to Managed Transition]",
        CorDebugInternalFrameType.STUBFRAME_LIGHTWEIGHT_FUNCTION => "[Lightweight Method Call]",
        CorDebugInternalFrameType.STUBFRAME_APPDOMAIN_TRANSITION => "[Application Domain Transition]",
        CorDebugInternalFrameType.STUBFRAME_FUNC_EVAL => "[Function Evaluation]",
        _ => string.Empty
      };

      return MethodSignaturePresentation.ForMethod(presentation);
    }
  }
}
