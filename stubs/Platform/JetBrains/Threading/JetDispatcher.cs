// Stand-in for the vendor platform's JetDispatcher: the message loop of one thread. Actions queued
// with BeginInvoke run on that thread, in order, while Run pumps; BeginInvokeShutdown ends Run
// once the actions queued before it have run. RunOrSleep pumps while a condition holds.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace JetBrains.Threading
{
  public sealed class JetDispatcher
  {
    private static readonly ConcurrentDictionary<Thread, JetDispatcher> ourDispatchers = new ConcurrentDictionary<Thread, JetDispatcher>();
    private readonly BlockingCollection<Action> myQueue = new BlockingCollection<Action>();
    private bool myShutdown;

    private JetDispatcher(Thread thread) { Thread = thread; }

    public Thread Thread { get; }

    /// <summary>Whether work may be deferred to the loop rather than done at once (it may, here).</summary>
    public JetBrains.DataFlow.IProperty<bool> IsAsyncBehaviorAllowed { get; } = new JetBrains.DataFlow.Property<bool>("IsAsyncBehaviorAllowed", true);
    public static JetDispatcher CurrentDispatcher => ourDispatchers.GetOrAdd(Thread.CurrentThread, t => new JetDispatcher(t));
    public bool CheckAccess() => Thread.CurrentThread == Thread;

    /// <summary>Fails where the current thread is not the dispatcher's.</summary>
    public void AssertAccess()
    {
      if (!CheckAccess()) throw new InvalidOperationException($"Must run on the thread '{Thread.Name}', runs on '{Thread.CurrentThread.Name}'");
    }

    public void BeginInvoke(Action action) => myQueue.Add(action);

    /// <summary>Queues the action to the dispatcher's thread; the name tells what it is.</summary>
    public void BeginInvoke(string name, Action action) => BeginInvoke(action);

    /// <summary>Runs the action now on the dispatcher's thread, else queues it there; the name tells what it is.</summary>
    public void Invoke(string name, Action action)
    {
      if (CheckAccess()) action();
      else BeginInvoke(action);
    }

    /// <summary>A scheduler that queues its work to this dispatcher's thread.</summary>
    public JetBrains.Collections.Viewable.IScheduler AsTaskScheduler => new DispatcherScheduler(this);

    /// <summary>Pumps the current thread's dispatcher while the condition holds, at most for the timeout.</summary>
    public static void RunOrSleep(Func<bool> condition, TimeSpan timeout)
    {
      var dispatcher = CurrentDispatcher;
      var stopwatch = System.Diagnostics.Stopwatch.StartNew();
      while (condition() && stopwatch.Elapsed < timeout)
      {
        if (dispatcher.myQueue.TryTake(out var action, 100)) action();
      }
    }

    /// <summary>Pumps the current thread's dispatcher while the condition holds, at most for the timeout.</summary>
    public static void Run(Func<bool> condition, TimeSpan timeout) => RunOrSleep(condition, timeout);

    private sealed class DispatcherScheduler : JetBrains.Collections.Viewable.IScheduler
    {
      private readonly JetDispatcher myDispatcher;
      public DispatcherScheduler(JetDispatcher dispatcher) { myDispatcher = dispatcher; }
      public void Queue(Action action) => myDispatcher.BeginInvoke(action);
      public bool IsActive => myDispatcher.CheckAccess();
      public bool OutOfOrderExecution => false;
    }

    public void BeginInvokeShutdown() => myQueue.Add(() => myShutdown = true);

    /// <summary>Pumps the current thread's dispatcher until it is shut down.</summary>
    public static void Run()
    {
      var dispatcher = CurrentDispatcher;
      while (!dispatcher.myShutdown) dispatcher.myQueue.Take()();
    }

    /// <summary>Runs the actions queued on the current thread's dispatcher so far.</summary>
    public static void PumpMessagesOnce()
    {
      var dispatcher = CurrentDispatcher;
      while (!dispatcher.myShutdown && dispatcher.myQueue.TryTake(out var action)) action();
    }
  }
}
