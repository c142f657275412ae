// Stand-in for the vendor platform's background progress indicators: each one is a background task
// of the solution, shown while its lifetime lasts; cancelling the task cancels the indicator.
using JetBrains.Application.Progress;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost.Progress;

namespace JetBrains.Application.UI.Controls
{
  [SolutionComponent]
  public class BackgroundProgressIndicatorManager : IBackgroundProgressIndicatorManager
  {
    private readonly BackgroundProgressManager myTasks;

    public BackgroundProgressIndicatorManager(BackgroundProgressManager tasks) => myTasks = tasks;

    public IProgressIndicator CreateBackgroundProgress(Lifetime lifetime, string title)
    {
      var indicator = new ProgressIndicator(lifetime) { TaskName = title };
      myTasks.AddNewTask(lifetime, BackgroundProgressBuilder.Create().WithTitle(title).AsIndeterminate()
        .AsCancelable(() => indicator.IsCanceled.Value = true).Build());
      return indicator;
    }
  }
}
