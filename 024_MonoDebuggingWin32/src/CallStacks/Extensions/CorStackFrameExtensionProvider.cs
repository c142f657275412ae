/*
 * In mixed-mode sessions, attaches to a managed frame an extension holding its absolute native
 * instruction address. The address is the start of the function's native code plus the frame's
 * native IP offset.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Util;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Win32.CallStacks.Native;
using Mono.Debugging.Win32.Frames;
using Mono.Debugging.Win32;
using JetBrains.UI.Interop;

namespace Mono.Debugging.Win32.CallStacks.Extensions
{
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CorStackFrameExtensionProvider : IStackFrameExtensionProvider<ICorFrame>
  {
    private readonly CorDebuggerSession myDebuggerSession;

    public CorStackFrameExtensionProvider([NotNull] CorDebuggerSession session)
    {
      myDebuggerSession = session;
    }

    public bool IsApplicable(IStackFrame<ICorFrame> frame)
    {
      return frame is StackFrame<ICorFrame>;
    }


    public IEnumerable<IStackFrameExtension> GetFrameExtensions(IStackFrame<ICorFrame> frame)
    {
      ICorDebugNativeFrame corDebugNativeFrame;
      // Sessions that aren't mixed mode, and frames that don't expose a native frame interface,
      // get no extension.
      if (!myDebuggerSession.IsMixedMode || (corDebugNativeFrame = frame.Frame.GetCorDebugFrame()?.QueryInterfaceOrNull<ICorDebugNativeFrame>()) == null)
        return [];
      var corDebugFunction = corDebugNativeFrame.GetFunction();
      int nativeCode = corDebugFunction.GetNativeCode(out var code);
      // This one HRESULT from GetNativeCode yields no extension; any other failure from the calls
      // below is asserted.
      if (unchecked(nativeCode == (int) 0x8013130A))
        return [];
      HResultsEx.AssertSucceeded(nativeCode);
      HResultsEx.AssertSucceeded(code.GetAddress(out var address));
      HResultsEx.AssertSucceeded(corDebugNativeFrame.GetIP(out var ip), "corDebugNativeCode.GetIP(&ip)");
      // E.g. native code at 0x1000 with IP 0x20 gives 0x1020.
      return new [] { new CorMixedModeStackFrameExtension(address + ip) };
    }
  }
}
