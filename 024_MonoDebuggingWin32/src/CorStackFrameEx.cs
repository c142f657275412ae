using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Win32.Frames;

namespace Mono.Debugging.Win32
{
  /// <summary>The runtime's objects under a frame of a call stack of the CLR debugger; each throws InvalidCastException for another debugger's frame.</summary>
  public static class CorStackFrameEx
  {
    [NotNull]
    public static ICorFrame GetCorFrame([NotNull] this IStackFrame frame) => ((IStackFrame<ICorFrame>)frame).Frame;

    [NotNull]
    public static ICorDebugFunction GetFunction([NotNull] this IStackFrame frame) => frame.GetCorFrame().GetFunction();

    [NotNull]
    public static ICorDebugModule GetCorModule([NotNull] this IStackFrame frame) => frame.GetFunction().GetModule();
  }
}
