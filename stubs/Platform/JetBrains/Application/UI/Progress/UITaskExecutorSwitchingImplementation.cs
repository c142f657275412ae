// Stand-in for the vendor platform's UITaskExecutorSwitchingImplementation: runs the shell's long
// tasks with a progress. The IDE shows no progress window here: a task runs on the calling thread
// with a progress that is not cancelled.
using System;
using JetBrains.Application.Progress;

namespace JetBrains.Application.UI.Progress
{
  [ShellComponent]
  public class UITaskExecutorSwitchingImplementation
  {
    public ITaskExecutor CreateExecutor() => new TaskExecutor();

    private sealed class TaskExecutor : ITaskExecutor
    {
      public bool ExecuteTask(string title, TaskCancelable cancelable, Action<IProgressIndicator> task)
      {
        var progress = NullProgressIndicator.Create();
        progress.TaskName = title;
        task(progress);
        return !progress.IsCanceled;
      }
    }
  }
}
