// Stand-in for the vendor platform's RdBackgroundTaskAdapter: the protocol's model of a background
// task, its progress following the task's while the task lasts.
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost.Progress;
using JetBrains.Rider.Model.BackgroundTask;

namespace JetBrains.RdBackend.Common.Features.BackgroundTasks
{
  public static class RdBackgroundTaskAdapter
  {
    public static RdBackgroundTask CreateAndInit(Lifetime lifetime, BackgroundProgress task, IShellLocks locks)
    {
      var model = new RdBackgroundTask(task.Title ?? "", task.Description ?? "", task.Cancel != null);
      task.Progress?.Change.Advise(lifetime, args =>
      {
        if (args.HasNew) model.Progress.Value = args.New;
      });
      return model;
    }
  }
}
