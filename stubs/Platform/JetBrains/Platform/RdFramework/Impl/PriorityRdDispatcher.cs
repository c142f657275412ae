// Stand-in for the vendor platform's PriorityRdDispatcher: the protocol's scheduler that runs its
// actions on the shell's main thread, through the main thread's queue, ahead of work of normal
// priority.
using System;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Util.Threading.Tasks;

namespace JetBrains.Platform.RdFramework.Impl
{
  public class PriorityRdDispatcher : IScheduler
  {
    private readonly IShellLocks myLocks;

    public PriorityRdDispatcher(IShellLocks locks) { myLocks = locks; }

    public void Queue(Action action) => myLocks.ReentrancyGuard.Queue(Lifetime.Eternal, nameof(PriorityRdDispatcher), action, TaskPriority.High);
    public bool IsActive => myLocks.IsOnMainThread();
    public bool OutOfOrderExecution => false;
  }
}
