/*
 * Helpers on thread mirrors: a liveness test that treats a collected thread object as dead, and a
 * lookup of the session's thread wrapper for a mirror.
 */
using System.Threading;
using JetBrains.Annotations;
using Mono.Debugger.Soft;
using Mono.Debugging.Backend.Threads;

namespace Mono.Debugging.Soft.Utils
{
  public static class ThreadMirrorUtil
  {
    public static bool IsAlive([NotNull] this ThreadMirror thread)
    {
      ThreadState state;
      try
      {
        state = thread.ThreadState;
      }
      catch (ObjectCollectedException)
      {
        return false;
      }

      // Only Stopped and Aborted count as dead; every other state counts as alive.
      return state != ThreadState.Stopped && state != ThreadState.Aborted;
    }


    public static IThread<ThreadMirror> GetDebuggerThread
    (
      this ThreadMirror threadMirror,
      SoftDebuggerSession session)
    {
      return session.ThreadsManager.GetThread(threadMirror);
    }
  }
}
