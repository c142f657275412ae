// Stand-in for the vendor platform's BackgroundProgressManager: the solution's background tasks that
// the IDE shows, each while its lifetime lasts (by its id, or one given to it).
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace JetBrains.ProjectModel.ProjectsHost.SolutionHost.Progress
{
  [SolutionComponent]
  public class BackgroundProgressManager
  {
    private int myNextId;

    public BackgroundProgressManager(IShellLocks locks) { Locks = locks; }

    public IShellLocks Locks { get; }

    public IViewableSet<BackgroundProgress> Tasks { get; } = new ViewableSet<BackgroundProgress>();

    /// <summary>The tasks by id.</summary>
    public IViewableMap<string, BackgroundProgress> BackgroundTasks { get; } = new ViewableMap<string, BackgroundProgress>();

    public void AddNewTask(Lifetime lifetime, BackgroundProgress task)
    {
      var id = task.Id ?? "BackgroundTask" + System.Threading.Interlocked.Increment(ref myNextId);
      lifetime.Bracket(() =>
      {
        Tasks.Add(task);
        BackgroundTasks[id] = task;
      }, () =>
      {
        BackgroundTasks.Remove(id);
        Tasks.Remove(task);
      });
    }
  }
}
