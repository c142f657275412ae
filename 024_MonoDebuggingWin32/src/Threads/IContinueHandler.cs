namespace Mono.Debugging.Win32.Threads
{
  /// <summary>A component that may take over resuming the debuggee (the mixed-mode session resumes it through the native debugger).</summary>
  public interface IContinueHandler
  {
    /// <summary>Whether it resumed the debuggee itself, so the process must not be continued.</summary>
    bool InterceptContinue();
  }
}
