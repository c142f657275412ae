namespace Mono.Debugging.Win32
{
  /// <summary>The debugger of a UWP app's .NET runtime: Windows starts the app, the debugger only attaches.</summary>
  public class UWPCoreClrDebuggerType : CoreClrDebuggerType
  {
  }
}
