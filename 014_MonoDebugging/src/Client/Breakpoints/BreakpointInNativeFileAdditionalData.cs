namespace Mono.Debugging.Client.Breakpoints
{
  /// <summary>Marks a line breakpoint set in a native (not managed) source file.</summary>
  public sealed class BreakpointInNativeFileAdditionalData : IBreakpointAdditionalData
  {
  }
}
