// Stand-in for the vendor platform's JetDispatcher: the message loop of one thread. Actions queued
// with BeginInvoke run on that thread, in order, while Run pumps; BeginInvokeShutdown ends Run
// once the actions queued before it have run.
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
    public static JetDispatcher CurrentDispatcher => ourDispatchers.GetOrAdd(Thread.CurrentThread, t => new JetDispatcher(t));
    public bool CheckAccess() => Thread.CurrentThread == Thread;

    public void BeginInvoke(Action action) => myQueue.Add(action);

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
