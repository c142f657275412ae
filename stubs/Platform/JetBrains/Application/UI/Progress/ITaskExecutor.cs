// Stand-in for the vendor platform's ITaskExecutor: runs a long task with its progress; false when
// the task was cancelled.
using System;
using JetBrains.Application.Progress;

namespace JetBrains.Application.UI.Progress
{
  public interface ITaskExecutor
  {
    bool ExecuteTask(string title, TaskCancelable cancelable, Action<IProgressIndicator> task);
  }
}
