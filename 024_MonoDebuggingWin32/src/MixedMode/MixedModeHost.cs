// Plain stand-in of the native debugger of a mixed-mode session, a host program that is not in the sources.
namespace Mono.Debugging.Win32.MixedMode
{
  /// <summary>
  /// The native debugger a mixed-mode session runs beside. A plain stand-in: the native debugger is a host program
  /// that is not in the sources; the one that starts it hands the session this.
  /// </summary>
  public class MixedModeHost
  {
    public MixedModeHost(uint lldbProcessId) => LLDBProcessId = lldbProcessId;

    /// <summary>The process id the native debugger knows the debuggee by.</summary>
    public uint LLDBProcessId { get; }
  }
}
