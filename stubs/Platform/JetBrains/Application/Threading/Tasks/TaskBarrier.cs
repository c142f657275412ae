// Stand-in for the vendor platform's TaskBarrier: jobs that run as background tasks side by side,
// while a lifetime lasts; disposing the barrier waits for them all and throws what one threw.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Lifetimes;

namespace JetBrains.Application.Threading.Tasks
{
  public sealed class TaskBarrier : IDisposable
  {
    private readonly ITaskHost myTaskHost;
    private readonly Lifetime myLifetime;
    private readonly List<Task> myTasks = new List<Task>();

    public TaskBarrier(ITaskHost taskHost, Lifetime lifetime)
    {
      myTaskHost = taskHost;
      myLifetime = lifetime;
    }

    public void EnqueueJob(Action job)
    {
      lock (myTasks) myTasks.Add(myTaskHost.StartNew(myLifetime, Scheduling.FreeThreaded, job));
    }

    public void Dispose()
    {
      Task[] tasks;
      lock (myTasks) tasks = myTasks.ToArray();
      try
      {
        Task.WaitAll(tasks);
      }
      catch (AggregateException e)
      {
        System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerExceptions[0]).Throw();
      }
    }
  }
}
