/*
 * Turns a stack frame whose runtime frame type is ET_NATIVE into call stack properties. The flow
 * is the same as for internal frames: check the frame class, build raw and enhanced presentations
 * through CorMethodSignaturePresenter, and use the enhanced method name as location and identity.
 * The differences are that Language is "Native" and the frame's instruction pointer is stored in
 * ILOffset. No position span is offered.
 */
using System;
using Autofac;
using Debugger.Common;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Client;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Win32.CallStacks.Presenting;
using Mono.Debugging.Win32.Frames;

namespace Mono.Debugging.Win32.CallStacks.Native
{
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CorNativeStackFramePropertiesProvider : IStackFramePropertiesProvider<ICorFrame>
  {
    private readonly CorMethodSignaturePresenter myFramePresenter;

    public CorNativeStackFramePropertiesProvider([NotNull] CorMethodSignaturePresenter framePresenter)
    {
      myFramePresenter = framePresenter;
    }

    public bool IsApplicable(IStackFrame<ICorFrame> frame)
    {
      // Requires the concrete StackFrame<ICorFrame> wrapper and the ET_NATIVE frame type.
      return frame is StackFrame<ICorFrame> && frame.Frame.GetFrameType() == ICorDebugFrameEx.CorFrameType.ET_NATIVE;
    }


    public IStackFrameProperties GetFrameProperties(
      IStackFrame<ICorFrame> stackFrame,
      FramePropertiesCalculationOptions options)
    {
      var corFrame = stackFrame.Frame;
      // The pattern binds nativeFrame for the instruction pointer read below. A frame that reports
      // ET_NATIVE but is not an ICorNativeFrame throws instead.
      if (!(corFrame is ICorNativeFrame nativeFrame))
        throw new ArgumentException($"Inconsistent frame type: {stackFrame.Frame.GetFrameType()} for frame {corFrame.GetType().Name}");
      var presentations = CreatePresentations(stackFrame, options.SymbolsSourceType);
      var enhanced = presentations.Enhanced;

      // Frame identity depends only on the enhanced method name, because the other three parts are
      // empty.
      return new StackFrameProperties
      {
        CanRefresh = true,
        IsExceptionTrace = corFrame.IsExceptionTrace,
        FrameKind = StackFrameKind.Native,
        FrameOrigin = StackFrameOrigin.Native,
        Language = "Native",
        Presentations = presentations,
        MethodToken = corFrame.GetFunctionTokenSafe(),
        SourceLocation = new SourceLocation(enhanced.MethodNameWithGenericParameters),
        Identity = new StackFrameIdentity(string.Empty, string.Empty, string.Empty, enhanced.MethodNameWithGenericParameters),
        ILOffset = (long)nativeFrame.GetIP()
      };
    }

    [NotNull]
    private MethodSignaturePresentations CreatePresentations([NotNull] IStackFrame<ICorFrame> stackFrame, SymbolsSourceType symbolsSourceType)
    {
      // Raw and enhanced presentations of the same frame, which differ only in presentation mode.
      var raw = myFramePresenter.CreatePresentation(stackFrame, new FramePrintOptions {SymbolsSourceType = symbolsSourceType, MethodPresentationMode = Presenting.Managed.MethodPresentationMode.Raw});
      var enhanced = myFramePresenter.CreatePresentation(stackFrame, new FramePrintOptions {SymbolsSourceType = symbolsSourceType, MethodPresentationMode = Presenting.Managed.MethodPresentationMode.Enhanced});

      return new MethodSignaturePresentations(raw, enhanced);
    }

    /// <summary>
    /// Native frames have no source range, so this always returns null.
    /// </summary>
    public Debugger.Common.Ranges.PositionSpan? GetFrameRange(
      IStackFrame<ICorFrame> frame,
      FramePropertiesCalculationOptions options)
    {
      return null;
    }
  }
}
