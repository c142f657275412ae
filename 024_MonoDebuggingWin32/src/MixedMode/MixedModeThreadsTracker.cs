/*
 * Keeps a locked list of native thread ids, updated from Windows debug events in the order they
 * arrive, and hands out copies so readers never see the list change.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Interop.WinApi;
using JetBrains.Interop.WinApi.Constants;
using Mono.Debugging.Autofac;

namespace Mono.Debugging.Win32.MixedMode
{
  /// <summary>The debuggee's native threads in a mixed-mode session, as the Windows debug events start and end them, in their order.</summary>
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class MixedModeThreadsTracker
  {
    private readonly object myLock = new();
    private readonly List<ulong> myThreads = new();

    public void OnThreadsChange(DEBUG_EVENT ev)
    {
      lock (myLock)
      {
        switch ((DebugEventCode)ev.dwDebugEventCode)
        {
          case DebugEventCode.CREATE_PROCESS_DEBUG_EVENT:
          case DebugEventCode.CREATE_THREAD_DEBUG_EVENT:
            // The process-creation event also names the first thread. The Contains check stops an
            // id from being listed twice.
            if (!myThreads.Contains(ev.dwThreadId))
              myThreads.Add(ev.dwThreadId);
            break;
          case DebugEventCode.EXIT_THREAD_DEBUG_EVENT:
            // Removing an id that is not listed does nothing.
            myThreads.Remove(ev.dwThreadId);
            break;
        }
      }
    }

    [NotNull]
    public IReadOnlyList<ulong> GetNativeThreads()
    {
      lock (myLock)
        return myThreads.ToList();
    }
  }
}
