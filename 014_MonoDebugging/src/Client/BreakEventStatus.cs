namespace Mono.Debugging.Client
{
  /// <summary>Whether a break event is set in the debuggee.</summary>
  public enum BreakEventStatus
  {
    Bound,
    /// <summary>It could not be set where it was asked for.</summary>
    NotBound,
    /// <summary>Its code is not loaded yet; it is set when it is.</summary>
    Disconnected,
  }
}
