using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Interop.WinApi;
using JetBrains.Interop.WinApi.Constants;
using JetBrains.Interop.Windows.Declarations.Constants;
using Mono.Debugging.Client;

namespace Mono.Debugging.Win32.MixedMode
{
  /// <summary>The debug events a mixed-mode session hands between the runtime, the native debugger and the IDE.</summary>
  public static class CorMixedModeUtils
  {
    [NotNull]
    public static CorMixedModeHost AsCor([NotNull] MixedModeHost host) => (CorMixedModeHost)host;

    /// <summary>The event as the native debugger knows it: of the debuggee under the native debugger's id of it.</summary>
    public static DEBUG_EVENT PrepareEventForLldb(DEBUG_EVENT ev, uint lldbProcessId)
    {
      ev.dwProcessId = lldbProcessId;
      return ev;
    }

    /// <summary>An exception event of the code on the managed thread.</summary>
    public static DEBUG_EVENT GetExceptionDebugEventFromThread([NotNull] CorDebuggerSession session, [NotNull] ICorDebugThread thread,
      DebugExceptionCode code, bool firstChance) =>
      GetExceptionDebugEventFromThread(session, thread.GetThreadId(), code, firstChance);

    /// <summary>An exception event of the code on the thread.</summary>
    public static DEBUG_EVENT GetExceptionDebugEventFromThread([NotNull] CorDebuggerSession session, uint threadId, DebugExceptionCode code,
      bool firstChance)
    {
      var ev = new DEBUG_EVENT
      {
        dwDebugEventCode = (uint)DebugEventCode.EXCEPTION_DEBUG_EVENT,
        dwProcessId = (uint)(session.GetProcessInfo().Id ?? 0),
        dwThreadId = threadId
      };
      ev.u.Exception.ExceptionRecord.ExceptionCode = (uint)code;
      ev.u.Exception.dwFirstChance = firstChance ? 1u : 0u;
      return ev;
    }

    /// <summary>Tells the IDE the debuggee stopped on a native event of the thread.</summary>
    public static void SendStopNativeEventToIdea([NotNull] CorDebuggerSession session, uint threadId)
    {
      session.IsRunning = false;
      session.OnTargetEvent(new TargetEventArgs(TargetEventType.TargetStopped)
      {
        Thread = session.ThreadsManager.GetThreadById(threadId), Process = session.GetProcessInfo()
      });
    }

    /// <summary>A native breakpoint hit while the runtime evaluates: the thread goes on past it.</summary>
    public static void SkipBreakpointOnEvaluation([NotNull] CorDebuggerSession session, DEBUG_EVENT ev) =>
      session.CorProcess.ClearCurrentException((int)ev.dwThreadId);
  }
}
