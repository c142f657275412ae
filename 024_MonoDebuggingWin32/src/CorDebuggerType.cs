using Mono.Debugging.Client;

namespace Mono.Debugging.Win32
{
  /// <summary>
  /// The debugger of a .NET runtime through the CLR debugging API (ICorDebug). Session components
  /// marked for it are created in its sessions and in those of the types derived from it.
  /// </summary>
  public class CorDebuggerType : DebuggerType
  {
  }
}
