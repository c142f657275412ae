using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Metadata.Reader.Impl.CustomDebugInformation;

namespace Mono.Debugging.Win32.Utils
{
  public static class AsyncUtils
  {
    /// <summary>
    /// The IL offset of the await that an async state machine in the state waits at (the state is
    /// the await's index); -1 when the state is no await's (not started, running or finished) or the
    /// offset is past the method's code.
    /// </summary>
    public static int GetAwaitILOffset(int state, [NotNull] AsyncMethodSteppingInformationData steppingInformation, [NotNull] ICorDebugCode code)
    {
      if (state < 0 || state >= steppingInformation.YieldOffsets.Length)
        return -1;
      var offset = steppingInformation.YieldOffsets[state];
      return code.GetSize(out var size) >= 0 && offset >= size ? -1 : (int)offset;
    }
  }
}
