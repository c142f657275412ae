using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.DPA.Protocol.Backend.ShellScope
{
  /// <summary>
  /// What the backend waits for before it shuts down: the tasks the scopes add while they live,
  /// each done when its scope has ended.
  /// </summary>
  public class BeforeShutdownTasks
  {
    private static readonly ILogger ourLogger = Logger.GetLogger<BeforeShutdownTasks>();
    private readonly List<(string Name, Func<Task> Task)> myTasks = new List<(string, Func<Task>)>();

    public void AddTask(string name, Func<Task> task)
    {
      lock (myTasks) myTasks.Add((name, task));
    }

    /// <summary>Waits for every task added, at most the timeout; true when all are done.</summary>
    public bool WaitAll(TimeSpan timeout)
    {
      List<(string Name, Func<Task> Task)> tasks;
      lock (myTasks) tasks = myTasks.ToList();
      var pending = tasks.Select(t => (t.Name, Task: t.Task())).ToList();
      if (Task.WaitAll(pending.Select(t => t.Task).ToArray(), timeout)) return true;
      foreach (var (name, _) in pending.Where(t => !t.Task.IsCompleted))
        ourLogger.Warn($"{name} has not ended before the shutdown");
      return false;
    }
  }
}
