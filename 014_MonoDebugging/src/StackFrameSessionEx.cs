using JetBrains.Annotations;
using Mono.Debugging.Backend;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Client.CallStacks;

namespace Mono.Debugging
{
  public static class StackFrameSessionEx
  {
    /// <summary>The app domain the frame runs in.</summary>
    public static ulong GetAppDomainId([NotNull] this IStackFrame frame) => ((IStackFrameInternal)frame).PhysicalAdapter.AppDomainId;

    /// <summary>The frame's session, as a session of the runtime whose values are of the given type.</summary>
    [NotNull]
    public static IDebuggerSessionInternal<TValue> GetSessionInternal<TValue>([NotNull] this IStackFrame frame) where TValue : class =>
      (IDebuggerSessionInternal<TValue>)frame.DebuggerSession;
  }
}
