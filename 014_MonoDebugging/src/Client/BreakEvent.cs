namespace Mono.Debugging.Client
{
  /// <summary>Something the debugger stops the debuggee for: a breakpoint or a forced stop.</summary>
  public abstract class BreakEvent
  {
  }
}
