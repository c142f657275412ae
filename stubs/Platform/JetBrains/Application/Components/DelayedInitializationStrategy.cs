// Stand-in for the vendor platform's DelayedInitializationStrategy: runs each waiting action
// later, once the shell has started (as a task of the task host's main-thread queue, which runs
// after the composition of the shell, when the main thread pumps), while its lifetime and the
// strategy's are alive.
using System;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Application.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Application.Components
{
  public class DelayedInitializationStrategy : IInitializationStrategy
  {
    private readonly Lifetime myLifetime;
    private readonly ITaskHost myTasks;

    public DelayedInitializationStrategy(Lifetime lifetime, ITaskHost tasks)
    {
      myLifetime = lifetime;
      myTasks = tasks;
    }

    public void Wait(Action action, Lifetime lifetime, string name)
    {
      Task.Factory.StartNew(() =>
      {
        try
        {
          if (myLifetime.IsAlive && lifetime.IsAlive) action();
        }
        catch (Exception e)
        {
          Logger.GetLogger<DelayedInitializationStrategy>().Error(e, $"Initialization '{name}' failed");
        }
      }, CancellationToken.None, TaskCreationOptions.None, myTasks.GuardedMainThreadScheduler);
    }
  }
}
