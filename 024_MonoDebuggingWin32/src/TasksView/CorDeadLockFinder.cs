using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.Threads;
using Mono.Debugging.Client.Threads;
using Mono.Debugging.Win32.Threads;

namespace Mono.Debugging.Win32.TasksView
{
  /// <summary>
  /// Finds the threads that hold a thread in a deadlock: a thread waits for the owners of the monitors it is
  /// blocked on (as the runtime tells them), they for theirs, and so on; when that chain comes back to the thread,
  /// the threads on the way block it.
  /// </summary>
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CorDeadLockFinder
  {
    private readonly CorThreadsManager myThreadsManager;

    public CorDeadLockFinder([NotNull] CorThreadsManager threadsManager) => myThreadsManager = threadsManager;

    /// <summary>The threads of the deadlock the thread is in, the thread it waits for first; empty when it is in none.</summary>
    [NotNull]
    public IReadOnlyList<IThread> GetBlockedBy([NotNull] IThread thread) =>
      FindCycle(thread.Id, WaitsFor).Select(id => (IThread)myThreadsManager.GetThreadById(id)).ToList();

    /// <summary>The threads that own the monitors the thread is blocked on.</summary>
    [NotNull]
    private IEnumerable<long> WaitsFor(long threadId)
    {
      if (myThreadsManager.GetThreadById(threadId)?.Thread.CorDebugThread is not ICorDebugThread4 thread ||
          thread.GetBlockingObjects(out var blockingObjects) < 0)
        yield break;
      foreach (var blockingObject in blockingObjects)
      {
        var value = blockingObject.BlockingObject;
        if (value is ICorDebugReferenceValue reference && reference.Dereference(out var target) >= 0)
          value = target;
        if (value is ICorDebugHeapValue3 heapValue && heapValue.GetThreadOwningMonitorLock(out var owner, out _) >= 0 && owner != null)
          yield return owner.GetThreadId();
      }
    }

    /// <summary>The first chain of waits from the thread that comes back to it, the thread left out; empty when none does.</summary>
    [NotNull]
    public static IReadOnlyList<long> FindCycle(long threadId, [NotNull] Func<long, IEnumerable<long>> waitsFor)
    {
      var path = new List<long>();
      var visited = new HashSet<long>();
      return Visit(threadId) ? path : Array.Empty<long>();

      bool Visit(long current)
      {
        foreach (var next in waitsFor(current))
        {
          if (next == threadId)
            return true;
          if (!visited.Add(next))
            continue;
          path.Add(next);
          if (Visit(next))
            return true;
          path.RemoveAt(path.Count - 1);
        }

        return false;
      }
    }
  }
}
