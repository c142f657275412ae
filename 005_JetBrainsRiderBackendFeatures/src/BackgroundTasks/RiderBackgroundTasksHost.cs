/*
 * Mirrors each background task of the progress manager into the protocol's background-tasks model,
 * keyed by an increasing counter. The entry is added under the task's own lifetime, so it is
 * removed when that task ends.
 */
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost.Progress;
using JetBrains.RdBackend.Common.Features.BackgroundTasks;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.BackgroundTask;
using JetBrains.Collections.Viewable;

namespace JetBrains.Rider.Backend.Features.BackgroundTasks
{
  [SolutionComponent]
  public class RiderBackgroundTasksHost
  {
    /// <summary>
    /// Only ever incremented, so every key added to the model is distinct.
    /// </summary>
    private int myTaskCounter;

    public RiderBackgroundTasksHost(Lifetime lifetime, ISolution solution, BackgroundProgressManager manager)
    {
      manager.BackgroundTasks.View(lifetime, (taskLifetime, _, task) =>
      {
        var model = RdBackgroundTaskAdapter.CreateAndInit(taskLifetime, task, manager.Locks);
        solution.GetProtocolSolution().GetBackgroundTasksModel().Tasks.Add(taskLifetime, ++myTaskCounter, model);
      });
    }
  }
}
