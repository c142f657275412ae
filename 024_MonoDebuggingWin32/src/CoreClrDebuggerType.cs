namespace Mono.Debugging.Win32
{
  /// <summary>The debugger of a .NET (Core) runtime through its CLR debugging API.</summary>
  public class CoreClrDebuggerType : CorDebuggerType
  {
  }
}
