// Stand-in for the vendor platform's RdDispatcher: the protocol's scheduler of the shell, which
// runs the protocol's actions on the main thread through its queue. The stand-in queues them
// unnamed, so it knows no protocol action by the name of the queue entry that runs it.
using System;
using JetBrains.Application;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace JetBrains.Platform.RdFramework.Impl
{
  [ShellComponent]
  public class RdDispatcher : IScheduler
  {
    private readonly IShellLocks myShellLocks;

    public RdDispatcher(IShellLocks shellLocks) { myShellLocks = shellLocks; }

    public void Queue(Action action) => myShellLocks.ReentrancyGuard.Queue(Lifetime.Eternal, nameof(RdDispatcher), action);
    public bool IsActive => myShellLocks.IsOnMainThread();
    public bool OutOfOrderExecution => false;

    public string TryGetActionName(string primaryTaskName) => null;

    /// <summary>Runs the work queued on the dispatcher's thread while the condition holds (a nested loop, so a caller can wait for the IDE's answer).</summary>
    public void RunWhile(Func<bool> condition) => JetBrains.Threading.JetDispatcher.RunOrSleep(condition, TimeSpan.MaxValue);
  }
}
