using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;

namespace Mono.Debugging.Win32.Threads
{
  /// <summary>A thread of the debuggee, by the runtime's thread object and its OS thread id.</summary>
  public interface ICorThread
  {
    [NotNull] ICorDebugThread CorDebugThread { get; }

    uint ThreadId { get; }
  }
}
