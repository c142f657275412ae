// Stand-in for the vendor platform's UITaskExecutor: runs a task with a progress indicator (the
// IDE's progress window is not here: the task runs on the calling thread, the free-threaded one as well).
using System;
using JetBrains.Application.Progress;

namespace JetBrains.Application.UI.Progress
{
  [ShellComponent]
  public class UITaskExecutor
  {
    public Executor SingleThreaded { get; } = new Executor();
    public Executor FreeThreaded { get; } = new Executor();

    public sealed class Executor : ITaskExecutor
    {
      /// <summary>Runs the task; false when it was canceled.</summary>
      public bool ExecuteTask(string title, TaskCancelable cancelable, Action<IProgressIndicator> task)
      {
        var indicator = new NullProgressIndicator { TaskName = title };
        task(indicator);
        return !indicator.IsCanceled;
      }
    }
  }
}
