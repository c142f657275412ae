namespace Mono.Debugging.Client
{
  /// <summary>How the host asks a session to start the debuggee.</summary>
  public class DebuggerStartInfo
  {
  }
}
