namespace Mono.Debugging.Client
{
  /// <summary>Whether the debuggee stopped on an exception, and which.</summary>
  public enum ExceptionKind
  {
    None,
    Handled,
    Unhandled
  }
}
