namespace Mono.Debugging.Win32.Steppers
{
  /// <summary>What a breakpoint handler made of a hit of a runtime breakpoint.</summary>
  public enum HandleBreakpointResult
  {
    /// <summary>The breakpoint is not its: the next handler is asked.</summary>
    NotApplicable,
    /// <summary>It handled the hit and the debuggee goes on.</summary>
    ContinueExecution,
    /// <summary>It handled the hit and the debuggee stays stopped.</summary>
    Handled
  }
}
