// Stand-in for the vendor platform's ReentrancyGuard: the queue of work that runs on the main
// thread's dispatcher, one action at a time, higher priorities first, each while its lifetime is
// alive. Its diagnostic traces tell of each action queued, taken from the queue and run.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.Logging;
using JetBrains.Util.Threading.Tasks;

namespace JetBrains.Application.Threading
{
  public class ReentrancyGuard
  {
    private readonly JetDispatcher myDispatcher;
    private readonly List<(Lifetime lifetime, string name, Action action, TaskPriority priority)> myQueue = new List<(Lifetime, string, Action, TaskPriority)>();

    public ReentrancyGuard(JetDispatcher dispatcher)
    {
      myDispatcher = dispatcher;
      myTraces = new DiagnosticTraces(this);
    }

    public JetDispatcher Dispatcher => myDispatcher;

    public bool IsEmpty
    {
      get { lock (myQueue) return myQueue.Count == 0; }
    }

    /// <summary>Runs the action later on this thread's queue, for as long as the shell lives.</summary>
    public void Queue(string name, Action action) => Queue(Lifetime.Eternal, name, action);

    public void Queue(Lifetime lifetime, string name, Action action, TaskPriority priority = TaskPriority.Normal)
    {
      lock (myQueue) myQueue.Add((lifetime, name, action, priority));
      myTraces.WhenQueued.Fire(name);
      myDispatcher.BeginInvoke(ExecuteNext);
    }

    /// <summary>Runs the action now on the guard's thread (the main thread), else queues it there.</summary>
    public void Execute(string name, Action action)
    {
      if (myDispatcher.CheckAccess()) action();
      else Queue(Lifetime.Eternal, name, action);
    }

    /// <summary>Asserts that the code runs on the guard's thread (the main thread), where the guard runs its queue.</summary>
    public void AssertGuarded()
    {
      if (!myDispatcher.CheckAccess()) throw new InvalidOperationException("Must run under the reentrancy guard, on the main thread");
    }

    private readonly DiagnosticTraces myTraces;

    public DiagnosticTraces EnableDiagnosticTraces(Lifetime lifetime) => myTraces;

    private void ExecuteNext()
    {
      (Lifetime lifetime, string name, Action action, TaskPriority priority) next;
      lock (myQueue)
      {
        if (myQueue.Count == 0) return;
        next = myQueue.OrderByDescending(e => e.priority).First();
        myQueue.Remove(next);
      }
      myTraces.WhenExecutedFromQueue.Fire(next.name);
      if (!next.lifetime.IsAlive) return;
      myTraces.BeforeAnyExecution.Fire(next.name);
      try
      {
        next.action();
      }
      catch (Exception e)
      {
        Logger.GetLogger<ReentrancyGuard>().Error(e, $"Queued action '{next.name}' failed");
      }
    }

    public sealed class DiagnosticTraces
    {
      private readonly ReentrancyGuard myGuard;
      internal DiagnosticTraces(ReentrancyGuard guard) { myGuard = guard; }

      public Signal<string> WhenQueued { get; } = new Signal<string>();
      public Signal<string> WhenExecutedFromQueue { get; } = new Signal<string>();
      public Signal<string> BeforeAnyExecution { get; } = new Signal<string>();

      public IEnumerable<string> GetQueuedActions()
      {
        lock (myGuard.myQueue) return myGuard.myQueue.Select(e => e.name).ToList();
      }
    }
  }
}
