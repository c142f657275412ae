/*
 * Temporarily thaws frozen debuggee threads: constructing the cookie unfreezes every thread that
 * was frozen, and Dispose refreezes exactly those threads.
 */
using System;
using System.Collections.Generic;
using Mono.Debugging.Backend.Threads;
using Debugger.Common;

namespace Mono.Debugging.Win32.Utils {
  public static class ThreadsManagerUtil {
    public static UnfreezeAllThreadsCookie<TThread> UnfreezeAllThreadsCookie<TThread>(this IThreadsManager<TThread> manager) {
      return new UnfreezeAllThreadsCookie<TThread>(manager);
    }
  }
  
  public class UnfreezeAllThreadsCookie<TThread> : IDisposable {
    private readonly List<IThread<TThread>> myThreads;

    public UnfreezeAllThreadsCookie(IThreadsManager<TThread> threadsManager) {
      // When freezing is unsupported, the list stays null and Dispose does nothing.
      if (!threadsManager.CanFreezeThreads())
        return;
      
      foreach (IThread<TThread> thread in threadsManager.Threads) {
        if (!thread.IsFrozen())
          continue;

        // The list is allocated only when the first frozen thread is found, with capacity for all
        // threads.
        if (myThreads == null)
          myThreads = new List<IThread<TThread>>(threadsManager.Threads.Count);
        myThreads.Add(thread);
        thread.SetFrozen(false);
      }
    }

    public void Dispose() {
      if (myThreads == null)
        return;

      foreach (IThread<TThread> thread in myThreads) {
        // Only threads thawed by this cookie are refrozen; calling Dispose again refreezes them
        // again.
        thread.SetFrozen(true);
      }
    }
  }
}
