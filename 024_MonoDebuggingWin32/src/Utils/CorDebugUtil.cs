using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;

namespace Mono.Debugging.Win32.Utils
{
  public static class CorDebugUtil
  {
    /// <summary>Whether the function is the MoveNext of an async method's or an async iterator's state machine.</summary>
    public static bool IsStateMachineMoveNextMethod([NotNull] this ICorDebugFunction function, [NotNull] CorDebuggerSession session) =>
      CorMetadataUtil.GetMethodInfo(function, session) is { } method && method.IsAsyncStateMachineOrAsyncIteratorMoveNextMethod();
  }
}
