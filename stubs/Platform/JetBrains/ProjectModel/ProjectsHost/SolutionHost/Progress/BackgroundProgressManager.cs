// Stand-in for the vendor platform's BackgroundProgressManager: the solution's background tasks that
// the IDE shows, each while its lifetime lasts.
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace JetBrains.ProjectModel.ProjectsHost.SolutionHost.Progress
{
  [SolutionComponent]
  public class BackgroundProgressManager
  {
    public IViewableSet<BackgroundProgress> Tasks { get; } = new ViewableSet<BackgroundProgress>();

    public void AddNewTask(Lifetime lifetime, BackgroundProgress task) =>
      lifetime.Bracket(() => Tasks.Add(task), () => Tasks.Remove(task));
  }
}
