// Stand-in for the vendor platform's PriorityTaskScheduler: runs the tasks of its groups on the
// given task scheduler, at most the given number at a time, in the order they came; a group's
// tasks are cancelled when its lifetime ends.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace JetBrains.Common.Util.Tasks.Impl
{
  public class PriorityTaskScheduler
  {
    private readonly AsyncLifetime myLifetime;
    private readonly int myConcurrencyLevel;
    private readonly TaskScheduler myScheduler;
    private readonly Queue<Action> myQueue = new Queue<Action>();
    private int myRunning;

    public PriorityTaskScheduler(AsyncLifetime lifetime, int concurrencyLevel, TaskScheduler scheduler, bool longRunning)
    {
      myLifetime = lifetime;
      myConcurrencyLevel = Math.Max(1, concurrencyLevel);
      myScheduler = scheduler;
    }

    public ICanScheduleTask CreateGroup(AsyncLifetime lifetime) => new Group(this, lifetime);

    private void Enqueue(Action action)
    {
      lock (myQueue)
      {
        myQueue.Enqueue(action);
        if (myRunning >= myConcurrencyLevel) return;
        myRunning++;
      }
      Task.Factory.StartNew(Pump, CancellationToken.None, TaskCreationOptions.None, myScheduler);
    }

    private void Pump()
    {
      while (true)
      {
        Action next;
        lock (myQueue)
        {
          if (myQueue.Count == 0)
          {
            myRunning--;
            return;
          }
          next = myQueue.Dequeue();
        }
        next();
      }
    }

    private sealed class Group : ICanScheduleTask, IExecutionController
    {
      private readonly PriorityTaskScheduler myOwner;
      private readonly AsyncLifetime myLifetime;

      public Group(PriorityTaskScheduler owner, AsyncLifetime lifetime)
      {
        myOwner = owner;
        myLifetime = lifetime;
      }

      public CancellationToken Token => myLifetime.Token;

      public Task Schedule(Action<IExecutionController> task) => Schedule<object>(controller =>
      {
        task(controller);
        return null;
      });

      public Task<T> Schedule<T>(Func<IExecutionController, T> task)
      {
        var source = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        myOwner.Enqueue(() =>
        {
          if (!myLifetime.Lifetime.IsAlive || !myOwner.myLifetime.Lifetime.IsAlive)
          {
            source.TrySetCanceled();
            return;
          }
          try
          {
            source.TrySetResult(task(this));
          }
          catch (OperationCanceledException)
          {
            source.TrySetCanceled();
          }
          catch (Exception e)
          {
            source.TrySetException(e);
          }
        });
        return source.Task;
      }
    }
  }
}
