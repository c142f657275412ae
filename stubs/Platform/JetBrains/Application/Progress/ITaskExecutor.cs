// Stand-in for the vendor platform's ITaskExecutor: runs a task with a progress indicator.
using System;

namespace JetBrains.Application.Progress
{
  public interface ITaskExecutor
  {
    /// <summary>Runs the task; false when it was canceled.</summary>
    bool ExecuteTask(string title, TaskCancelable cancelable, Action<IProgressIndicator> task);
  }
}
