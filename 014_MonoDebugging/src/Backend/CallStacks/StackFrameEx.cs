using JetBrains.Annotations;
using Mono.Debugging.Backend.Threads;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Backend.Values.ValueReferences;

namespace Mono.Debugging.Backend.CallStacks
{
  public static class StackFrameEx
  {
    /// <summary>The frame's <c>this</c>; null in a static method.</summary>
    [CanBeNull]
    public static IValueReference<TValue> TryGetThisReference<TValue, TFrame>([NotNull] this IStackFrame<TFrame> frame) =>
      ((IFramePhysicalAdapter<TValue>)frame.PhysicalAdapter).GetThis();

    /// <summary>The thread whose call stack holds the frame.</summary>
    [NotNull]
    public static IThread<TThread> GetThread<TThread>([NotNull] this Client.CallStacks.IStackFrame frame) =>
      (IThread<TThread>)frame.CallStack.Thread;
  }
}
