// Plain stand-in of the native debugger of a mixed-mode session, a host program that is not in the sources.
using JetBrains.Interop.Windows.Declarations.Constants;

namespace Mono.Debugging.Win32.MixedMode
{
  /// <summary>The native debugger of a session over the CLR debugging API, with the native side of its evaluations.</summary>
  public class CorMixedModeHost : MixedModeHost
  {
    public CorMixedModeHost(uint lldbProcessId) : base(lldbProcessId)
    {
    }

    /// <summary>The exception the native debugger was last handed without handling it.</summary>
    public DebugExceptionCode? UnHandledExceptionCode { get; set; }

    /// <summary>Whether the native debugger is evaluating (calling a native function in the debuggee).</summary>
    public bool IsActiveNativeEvaluation { get; set; }

    /// <summary>
    /// Lets the native threads that the native debugger suspended for a managed evaluation run again; the native
    /// debugger suspends and resumes them itself, none is suspended on this side.
    /// </summary>
    public void ResumeSuspendedNativeThreadsForManagedEvaluation()
    {
    }
  }
}
