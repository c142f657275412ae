// Stand-in for the vendor platform's SingleThreadScheduler: one thread runs the queued actions
// in order until the scheduler's lifetime ends.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;

namespace JetBrains.Collections.Viewable
{
  public class SingleThreadScheduler : IScheduler
  {
    private static readonly ILog ourLog = Log.GetLog<SingleThreadScheduler>();

    private readonly Queue<Action> myQueue = new Queue<Action>();
    private readonly Lifetime myLifetime;
    private Thread myThread;

    private SingleThreadScheduler(Lifetime lifetime, string name)
    {
      myLifetime = lifetime;
      Name = name;
      lifetime.OnTermination(() =>
      {
        lock (myQueue) Monitor.PulseAll(myQueue);
      });
    }

    public string Name { get; }
    public Thread Thread => myThread;
    public bool IsActive => Thread.CurrentThread == myThread;
    public bool OutOfOrderExecution => false;

    public void Queue(Action action)
    {
      lock (myQueue)
      {
        myQueue.Enqueue(action);
        Monitor.PulseAll(myQueue);
      }
    }

    /// <summary>Runs one queued action, waiting up to <paramref name="wait"/> for one.</summary>
    private bool ExecuteOneAction(TimeSpan wait)
    {
      Action action;
      lock (myQueue)
      {
        if (myQueue.Count == 0 && wait > TimeSpan.Zero && myLifetime.IsAlive)
        {
          Monitor.Wait(myQueue, wait);
        }
        if (myQueue.Count == 0) return false;
        action = myQueue.Dequeue();
      }
      try
      {
        action();
      }
      catch (Exception e)
      {
        ourLog.Error(e, $"Exception in scheduler '{Name}'");
      }
      return true;
    }

    private void Run()
    {
      while (myLifetime.IsAlive)
      {
        ExecuteOneAction(TimeSpan.FromMilliseconds(100));
      }
    }

    public static SingleThreadScheduler RunOnSeparateThread(Lifetime lifetime, string name, Action<SingleThreadScheduler> beforeStart = null)
    {
      var scheduler = new SingleThreadScheduler(lifetime, name);
      var thread = new Thread(() =>
      {
        beforeStart?.Invoke(scheduler);
        scheduler.Run();
      }) { Name = name, IsBackground = true };
      scheduler.myThread = thread;
      thread.Start();
      return scheduler;
    }

    /// <summary>Runs the scheduler on the calling thread until the lifetime ends.</summary>
    public static void RunInCurrentStackframe(Lifetime lifetime, string name, Action<SingleThreadScheduler> beforeStart = null)
    {
      var scheduler = new SingleThreadScheduler(lifetime, name) { myThread = Thread.CurrentThread };
      beforeStart?.Invoke(scheduler);
      scheduler.Run();
    }

    /// <summary>
    /// Runs queued actions on this scheduler's thread until the condition holds, the timeout
    /// passes or the lifetime ends. Returns whether the condition holds.
    /// </summary>
    public bool PumpAndWaitFor(Lifetime lifetime, TimeSpan timeout, Func<bool> condition)
    {
      var stopwatch = Stopwatch.StartNew();
      while (!condition())
      {
        if (!lifetime.IsAlive || !myLifetime.IsAlive || stopwatch.Elapsed >= timeout) return false;
        var left = timeout - stopwatch.Elapsed;
        ExecuteOneAction(left < TimeSpan.FromMilliseconds(50) ? left : TimeSpan.FromMilliseconds(50));
      }
      return true;
    }

    public override string ToString() => $"SingleThreadScheduler '{Name}'";
  }
}
