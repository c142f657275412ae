/*
 * Turns a stack frame whose runtime frame type is Internal into the properties the call stack
 * shows. IsApplicable picks the frame. GetFrameProperties checks that the frame object really is
 * an ICorInternalFrame, then builds raw and enhanced signature presentations through the injected
 * CorMethodSignaturePresenter. The enhanced method name then serves as both the source location
 * and the frame identity. These frames never get a position span.
 */
using System;
using Autofac;
using Debugger.Common;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Metadata.Utils;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Client;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Win32.CallStacks.Native;
using Mono.Debugging.Win32.CallStacks.Presenting;
using Mono.Debugging.Win32.Frames;

namespace Mono.Debugging.Win32.CallStacks.Internal
{
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CorInternalStackFramePropertiesProvider : IStackFramePropertiesProvider<ICorFrame>
  {
    private readonly CorMethodSignaturePresenter myFramePresenter;

    public CorInternalStackFramePropertiesProvider([NotNull] CorMethodSignaturePresenter framePresenter)
    {
      myFramePresenter = framePresenter;
    }

    /// <summary>
    /// Both conditions must hold: the frame must be the concrete StackFrame&lt;ICorFrame&gt;
    /// wrapper, and it must report the Internal frame type.
    /// </summary>
    public bool IsApplicable(IStackFrame<ICorFrame> frame)
    {
      return frame is StackFrame<ICorFrame> && frame.Frame.GetFrameType() == ICorDebugFrameEx.CorFrameType.Internal;
    }

    public IStackFrameProperties GetFrameProperties(
      IStackFrame<ICorFrame> stackFrame,
      FramePropertiesCalculationOptions options)
    {
      var corFrame = stackFrame.Frame;
      // IsApplicable looks only at the reported frame type, so this catches a frame that reports
      // Internal but is not an ICorInternalFrame. The message carries both the type and the class
      // name.
      if (!(corFrame is ICorInternalFrame))
        throw new ArgumentException($"Inconsistent frame type: {stackFrame.Frame.GetFrameType()} for frame {corFrame.GetType().Name}");
      var presentations = CreatePresentations(stackFrame, options.SymbolsSourceType);
      var enhanced = presentations.Enhanced;

      // Language and the first three identity parts are empty strings, so the identity rests on
      // the enhanced method name alone.
      return new StackFrameProperties
      {
        CanRefresh = true,
        IsExceptionTrace = corFrame.IsExceptionTrace,
        FrameKind = StackFrameKind.Native,
        FrameOrigin = StackFrameOrigin.Native,
        Language = string.Empty,
        Presentations = presentations,
        MethodToken = corFrame.GetFunctionTokenSafe(),
        SourceLocation = new SourceLocation(enhanced.MethodNameWithGenericParameters),
        Identity = new StackFrameIdentity(string.Empty, string.Empty, string.Empty, enhanced.MethodNameWithGenericParameters)
      };
    }
    
    [NotNull]
    private MethodSignaturePresentations CreatePresentations([NotNull] IStackFrame<ICorFrame> stackFrame, SymbolsSourceType symbolsSourceType)
    {
      // The two presentations differ only in MethodPresentationMode; both keep the caller's symbol
      // source type.
      var raw = myFramePresenter.CreatePresentation(stackFrame, new FramePrintOptions{SymbolsSourceType = symbolsSourceType, MethodPresentationMode = Presenting.Managed.MethodPresentationMode.Raw});
      var enhanced = myFramePresenter.CreatePresentation(stackFrame, new FramePrintOptions{SymbolsSourceType = symbolsSourceType, MethodPresentationMode = Presenting.Managed.MethodPresentationMode.Enhanced});

      return new MethodSignaturePresentations(raw, enhanced);
    }

    /// <summary>
    /// Internal frames have no source range, so this is always null.
    /// </summary>
    public Debugger.Common.Ranges.PositionSpan? GetFrameRange(
      IStackFrame<ICorFrame> frame,
      FramePropertiesCalculationOptions options)
    {
      return null;
    }
  }
}
