namespace Mono.Debugging.Client.CallStacks
{
  /// <summary>Where a frame of a call stack comes from.</summary>
  public enum StackFrameOrigin
  {
    Physical,
    Async,
    ExceptionTrace
  }
}
