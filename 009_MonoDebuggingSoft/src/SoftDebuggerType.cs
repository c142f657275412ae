using Mono.Debugging.Client;

namespace Mono.Debugging.Soft
{
  /// <summary>
  /// The soft debugger: a Mono runtime (or another runtime with the soft-debugger agent) debugged
  /// over the agent's wire protocol. Session components marked for it are created in its sessions.
  /// </summary>
  public class SoftDebuggerType : DebuggerType
  {
  }
}
