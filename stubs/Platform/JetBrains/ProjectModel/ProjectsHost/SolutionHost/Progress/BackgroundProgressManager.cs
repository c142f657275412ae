// Stand-in for the vendor platform's BackgroundProgressManager: the solution's background tasks that
// the IDE shows, each while its lifetime lasts (by the order they came in); one for the shell, which
// the shell's components hand their tasks to too.
using JetBrains.Application;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace JetBrains.ProjectModel.ProjectsHost.SolutionHost.Progress
{
  [ShellComponent]
  public class BackgroundProgressManager
  {
    private int myLastId;

    public BackgroundProgressManager(IShellLocks locks) => Locks = locks;

    public IShellLocks Locks { get; }

    public IViewableSet<BackgroundProgress> Tasks { get; } = new ViewableSet<BackgroundProgress>();

    /// <summary>The tasks running, by the number of their coming.</summary>
    public IViewableMap<int, BackgroundProgress> BackgroundTasks { get; } = new ViewableMap<int, BackgroundProgress>();

    /// <summary>The task that the builder builds.</summary>
    public void AddNewTask(Lifetime lifetime, BackgroundProgressBuilder builder) => AddNewTask(lifetime, builder.Build());

    public void AddNewTask(Lifetime lifetime, BackgroundProgress task)
    {
      var id = System.Threading.Interlocked.Increment(ref myLastId);
      lifetime.Bracket(() =>
      {
        Tasks.Add(task);
        BackgroundTasks[id] = task;
      }, () =>
      {
        Tasks.Remove(task);
        BackgroundTasks.Remove(id);
      });
    }

    /// <summary>Shows the solution's task while the lifetime lasts.</summary>
    public void AddTask(Lifetime lifetime, ISolution solution, BackgroundProgress task) => AddNewTask(lifetime, task);

    public void RemoveTask(ISolution solution, BackgroundProgress task) => Tasks.Remove(task);
  }
}
