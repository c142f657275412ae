namespace Mono.Debugging.Client.Breakpoints
{
  /// <summary>A runtime's own breakpoint or event request, compared by the runtime object it wraps.</summary>
  public interface IDebuggerBreakEvent
  {
  }
}
