/*
 * Lists the kinds of managed and native frame a call stack can hold.
 */
namespace Mono.Debugging.Client.CallStacks
{
  public enum StackFrameKind
  {
    Normal,
    Managed,
    Native,
    NativeFrame,
    NativeTransition
  }
}
