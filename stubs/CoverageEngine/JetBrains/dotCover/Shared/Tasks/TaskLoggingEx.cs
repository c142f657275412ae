// Stand-in for the coverage core's task helpers: a task's failure is logged, not lost.
using System.Threading.Tasks;
using JetBrains.Util;

namespace JetBrains.dotCover.Shared.Tasks
{
  public static class TaskLoggingEx
  {
    public static Task LogOnFaulted(this Task task, ILogger logger)
    {
      task.ContinueWith(t => logger.Error(t.Exception), TaskContinuationOptions.OnlyOnFaulted);
      return task;
    }
  }
}
