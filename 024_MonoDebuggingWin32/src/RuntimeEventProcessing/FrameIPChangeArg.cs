using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;

namespace Mono.Debugging.Win32.RuntimeEventProcessing
{
  /// <summary>The debugger moved the instruction pointer of the thread's top frame (set next statement).</summary>
  public sealed class FrameIPChangeArg
  {
    public FrameIPChangeArg([NotNull] ICorDebugThread thread) => Thread = thread;

    [NotNull] public ICorDebugThread Thread { get; }
  }
}
