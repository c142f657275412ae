// Stand-in for the vendor platform's GuardedMainThreadScheduler: a task scheduler whose tasks run on
// the main thread, each as a named action of the reentrancy guard's queue.
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Lifetimes;

namespace JetBrains.Application.Threading.Tasks
{
  public sealed class GuardedMainThreadScheduler : TaskScheduler
  {
    private const string ActionName = "GuardedMainThreadScheduler";
    private readonly ReentrancyGuard myGuard;
    [System.ThreadStatic] private static string ourCurrentTaskName;

    public GuardedMainThreadScheduler(ReentrancyGuard guard) { myGuard = guard; }

    /// <summary>The task that runs now, when the guard's current action (by its name) is this scheduler's.</summary>
    public string TryGetCurrentTaskName(string guardActionName) => guardActionName == ActionName ? ourCurrentTaskName : null;

    protected override void QueueTask(Task task) => myGuard.Queue(Lifetime.Eternal, ActionName, () =>
    {
      ourCurrentTaskName = "Task " + task.Id;
      try
      {
        TryExecuteTask(task);
      }
      finally
      {
        ourCurrentTaskName = null;
      }
    });

    protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued) => false;
    protected override IEnumerable<Task> GetScheduledTasks() => System.Array.Empty<Task>();
  }
}
