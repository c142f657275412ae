/*
 * Builds a method signature presentation from a debugger stack frame, an async state machine or a
 * metadata method by handing the request to one of three presenters supplied at construction.
 * Frame requests are routed on the kind the frame reports: managed frames go to the managed
 * presenter together with the print options, internal frames go to the internal presenter together
 * with the frame kind, and native frames get a fixed placeholder. State machine and metadata
 * requests always go straight to the managed presenter. The class keeps no state beyond the three
 * presenters.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.CallStacks.Async;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Win32.CallStacks.Presenting.Internal;
using Mono.Debugging.Win32.CallStacks.Presenting.Managed;
using Mono.Debugging.Win32.CallStacks.Presenting.Native;
using Debugger.Common;
using ICorFrame = Mono.Debugging.Win32.Frames.ICorFrame;

namespace Mono.Debugging.Win32.CallStacks.Presenting;

[DebuggerSessionComponent(typeof(CorDebuggerType))]
public class CorMethodSignaturePresenter
{
  private ManagedMethodPresenter myManagedMethodPresenter;
  private NativeFramePresenter myNativeFramePresenter;
  private InternalFramePresenter myInternalFramePresenter;

  public CorMethodSignaturePresenter(
    [NotNull] ManagedMethodPresenter managedMethodPresenter,
    [NotNull] NativeFramePresenter nativeFramePresenter,
    [NotNull] InternalFramePresenter internalFramePresenter)
  {
    myManagedMethodPresenter = managedMethodPresenter;
    myNativeFramePresenter = nativeFramePresenter;
    myInternalFramePresenter = internalFramePresenter;
  }

  [NotNull]
  public MethodSignaturePresentation CreatePresentation(
    [NotNull] IStackFrame<ICorFrame> stackFrame,
    [NotNull] FramePrintOptions options)
  {
    // The print options reach only managed frames. Internal and native frames ignore them, and any
    // frame kind outside these three throws ArgumentOutOfRangeException.
    var type = stackFrame.Frame.GetFrameType();
    return (type switch
    {
      ICorDebugFrameEx.CorFrameType.Managed => myManagedMethodPresenter.CreatePresentation(
        stackFrame,
        options),
      ICorDebugFrameEx.CorFrameType.Internal => myInternalFramePresenter.CreatePresentation(
        stackFrame,
        type),
      ICorDebugFrameEx.CorFrameType.Native => myNativeFramePresenter.CreatePresentation(),
      _ => throw new ArgumentOutOfRangeException()
    });
  }

  [NotNull]
  public MethodSignaturePresentation CreatePresentation(
    [NotNull] AsyncStateMachineDecorator<ICorValue> decorator,
    [NotNull] FramePrintOptions options)
  {
    return myManagedMethodPresenter.CreatePresentation(decorator, options);
  }

  [NotNull]
  public MethodSignaturePresentation CreatePresentation(
    [NotNull] IMetadataMethod metadataMethod,
    [NotNull] FramePrintOptions options)
  {
    return myManagedMethodPresenter.CreatePresentation(metadataMethod, options);
  }
}
