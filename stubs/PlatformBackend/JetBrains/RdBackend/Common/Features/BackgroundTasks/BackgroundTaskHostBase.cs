// Stand-in for the vendor platform's BackgroundTaskHostBase: shows the shell's background tasks in
// the IDE; the product's host puts the tasks' models where the IDE reads them.
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model.BackgroundTask;

namespace JetBrains.RdBackend.Common.Features.BackgroundTasks
{
  public abstract class BackgroundTaskHostBase
  {
    protected BackgroundTaskHostBase(IShellLocks locks) => Locks = locks;

    protected IShellLocks Locks { get; }

    public abstract void AddNewTask(Lifetime lifetime, RiderBackgroundTask riderTask);

    /// <summary>The task's model, which follows the task's header, description and progress while the lifetime lasts.</summary>
    protected RdBackgroundTask CreateAndInitTask(Lifetime lifetime, RiderBackgroundTask riderTask)
    {
      var model = new RdBackgroundTask();
      model.IsIndeterminate.Value = riderTask.IsIndeterminate;
      model.IsCancelable.Value = riderTask.Cancel != null;
      riderTask.Header.Advise(lifetime, header => model.Header.Value = header);
      riderTask.Description.Advise(lifetime, description => model.Description.Value = description);
      riderTask.Progress.Advise(lifetime, progress => model.Progress.Value = progress);
      if (riderTask.Cancel != null) model.Cancel.Advise(lifetime, _ => riderTask.Cancel());
      return model;
    }
  }
}
