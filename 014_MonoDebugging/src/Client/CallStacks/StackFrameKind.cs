namespace Mono.Debugging.Client.CallStacks
{
  public enum StackFrameKind
  {
    ManagedFrame,
    NativeFrame
  }
}
