namespace Mono.Debugging.Client.DebuggerOptions
{
  /// <summary>How much the debugger asks of the runtime: all it can (stepping by user code, return values), or the minimum it requires.</summary>
  public enum DebugKind
  {
    Full,
    MinimumRequired
  }
}
