using JetBrains.Annotations;
using Mono.Debugging.Backend.CallStacks;

namespace Mono.Debugging.Client.CallStacks
{
  public static class StackFrameInternalEx
  {
    /// <summary>The frame as the debugger's own code sees it (its physical adapter, its module); every frame of a session is one.</summary>
    [NotNull]
    public static IStackFrameInternal ToInternal([NotNull] this IStackFrame frame) => (IStackFrameInternal)frame;
  }
}
