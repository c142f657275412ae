namespace Mono.Debugging.Client.Breakpoints
{
  /// <summary>Why a breakpoint could not be set.</summary>
  public enum BreakpointInsertionFailureKind
  {
    Default,
    TypeIsNotLoaded,
    TypeNotLoaded = TypeIsNotLoaded,
  }
}
