namespace Mono.Debugging.Client
{
  /// <summary>Data a line breakpoint carries for the backends (found by its type).</summary>
  public interface IBreakpointAdditionalData
  {
  }
}
