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

    /// <summary>As above; a cancelled task is logged too where logCancellation is set.</summary>
    public static Task LogOnFaulted(this Task task, ILogger logger, bool logCancellation)
    {
      task.LogOnFaulted(logger);
      if (logCancellation) task.ContinueWith(_ => logger.Warn("The task was cancelled"), TaskContinuationOptions.OnlyOnCanceled);
      return task;
    }
  }
}
