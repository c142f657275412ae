// Stand-in for the vendor platform's RdBackgroundTaskAdapter: the model of a solution's background
// task that the IDE shows: its header (or title), description, whether it can be cancelled and its
// progress, following the task's while the task lasts; the IDE's cancel cancels the task.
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
      var model = new RdBackgroundTask();
      model.Header.Value = task.Header ?? task.Title;
      model.Description.Value = task.Description;
      model.IsIndeterminate.Value = task.IsIndeterminate;
      model.IsCancelable.Value = task.Cancel != null;
      if (task.Cancel != null) model.Cancel.Advise(lifetime, _ => locks.ExecuteOrQueue(lifetime, "Cancel background task", task.Cancel));
      task.Progress?.Change.Advise(lifetime, args =>
      {
        if (args.HasNew) model.Progress.Value = args.New;
      });
      return model;
    }
  }
}
