// Stand-in for the vendor platform's SequentialScheduler: runs its queued actions one at a time,
// in order, as tasks of the given task scheduler.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Collections.Viewable;
using JetBrains.Util.Logging;

namespace JetBrains.Util.Concurrency.Threading
{
  public class SequentialScheduler : IScheduler
  {
    private readonly TaskScheduler myTaskScheduler;
    private readonly Queue<Action> myQueue = new Queue<Action>();
    private bool myRunning;
    [ThreadStatic] private static SequentialScheduler ourActive;

    public SequentialScheduler(string id, TaskScheduler scheduler = null) : this(id, scheduler, false) { }

    public SequentialScheduler(string id, TaskScheduler taskScheduler, bool outOfOrderExecution)
    {
      Id = id;
      myTaskScheduler = taskScheduler;
      OutOfOrderExecution = outOfOrderExecution;
    }

    public string Id { get; }
    public bool IsActive => ourActive == this;
    public bool OutOfOrderExecution { get; }

    public void Queue(Action action)
    {
      lock (myQueue)
      {
        myQueue.Enqueue(action);
        if (myRunning) return;
        myRunning = true;
      }
      Task.Factory.StartNew(RunQueued, CancellationToken.None, TaskCreationOptions.None, myTaskScheduler);
    }

    private void RunQueued()
    {
      ourActive = this;
      try
      {
        while (true)
        {
          Action action;
          lock (myQueue)
          {
            if (myQueue.Count == 0)
            {
              myRunning = false;
              return;
            }
            action = myQueue.Dequeue();
          }
          try
          {
            action();
          }
          catch (Exception e)
          {
            Logger.GetLogger<SequentialScheduler>().Error(e, $"{Id}: action failed");
          }
        }
      }
      finally
      {
        ourActive = null;
      }
    }
  }
}
