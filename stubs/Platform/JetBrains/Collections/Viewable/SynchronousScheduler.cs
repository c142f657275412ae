// Stand-in for the vendor platform's SynchronousScheduler: runs queued work at once, on the
// calling thread.
using System;

namespace JetBrains.Collections.Viewable
{
  public sealed class SynchronousScheduler : System.Threading.Tasks.TaskScheduler, IScheduler
  {
    public static readonly SynchronousScheduler Instance = new SynchronousScheduler();

    public void Queue(Action action) => action();
    /// <summary>
    /// IsActive is always true in this stub, unlike the library's scheduler, which reports true
    /// only while its Queue is running an action on the current thread.
    /// </summary>
    public bool IsActive => true;
    public bool OutOfOrderExecution => false;

    protected override void QueueTask(System.Threading.Tasks.Task task) => TryExecuteTask(task);
    protected override bool TryExecuteTaskInline(System.Threading.Tasks.Task task, bool taskWasPreviouslyQueued) => TryExecuteTask(task);
    protected override System.Collections.Generic.IEnumerable<System.Threading.Tasks.Task> GetScheduledTasks() => System.Array.Empty<System.Threading.Tasks.Task>();
  }
}
