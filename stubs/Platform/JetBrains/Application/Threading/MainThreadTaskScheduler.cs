// Stand-in for the vendor platform's scheduler of the shell's main thread: tasks run from the main
// thread's queue (the reentrancy guard), so code that awaits on it comes back to the main thread.
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Lifetimes;

namespace JetBrains.Application.Threading
{
  public sealed class MainThreadTaskScheduler : TaskScheduler
  {
    private readonly IShellLocks myLocks;

    public MainThreadTaskScheduler(IShellLocks locks) { myLocks = locks; }

    protected override void QueueTask(Task task) => myLocks.ReentrancyGuard.Queue(Lifetime.Eternal, "Main thread task", () => TryExecuteTask(task));
    protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued) => myLocks.IsOnMainThread() && TryExecuteTask(task);
    protected override IEnumerable<Task> GetScheduledTasks() => null;
  }
}
