using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;

namespace Mono.Debugging.Win32.Threads
{
  /// <summary>
  /// A managed thread of the debuggee. Two of them are equal when they wrap the same runtime
  /// thread, so the threads manager keeps one wrapper per thread.
  /// </summary>
  public sealed class CorThread : ICorThread
  {
    private CorThread([NotNull] ICorDebugThread thread) => CorDebugThread = thread;

    public ICorDebugThread CorDebugThread { get; }

    public uint ThreadId => CorDebugThread.GetThreadId();

    [NotNull]
    public static ICorThread Create([NotNull] ICorDebugThread thread) => new CorThread(thread);

    public override bool Equals(object obj) => obj is CorThread other && Equals(CorDebugThread, other.CorDebugThread);

    public override int GetHashCode() => CorDebugThread.GetHashCode();

    public override string ToString() => $"Thread {ThreadId}";
  }
}
