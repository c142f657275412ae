/*
 * Shows each running NuGet operation as a background progress task. It subscribes to the
 * operator's current reporter and, for every non-null reporter, builds an indeterminate,
 * cancellable task from the reporter's title, header and description. It then adds that task on
 * the dispatcher. The task's own lifetime is ended on the dispatcher when the reporter's lifetime
 * ends, so adding and removing both happen on that thread.
 */
using JetBrains.Application.I18n;
using JetBrains.Application.Threading;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.Operations;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost.Progress;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Util;
using JetBrains.Util.Threading;

namespace JetBrains.Rider.Backend.Features.NuGet
{
  [SolutionComponent]
  public class RiderNuGetProgress
  {
    private const string AddTaskTitle = "RiderNuGetProgress.AddBackgroundTask";
    private const string RemoveTaskTitle = "RiderNuGetProgress.RemoveBackgroundTask";

    public RiderNuGetProgress(Lifetime lifetime, IThreading locks,
      BackgroundProgressManager backgroundProgressManager, NuGetOperator nuGetOperator)
    {
      nuGetOperator.CurrentReporter.ForEachValue_NotNull(lifetime, (lt, reporter) =>
      {
        var backgroundTask = CreateTask(reporter);
        var taskLifetime = CreateTaskLifetime(lt, locks);
        locks.Dispatcher.Invoke(AddTaskTitle, () =>
        {
          // The reporter may already be gone by the time the dispatcher runs this; without the
          // check a finished operation would be added and stay shown.
          if (taskLifetime.IsNotAlive)
            return;
          backgroundProgressManager.AddNewTask(taskLifetime, backgroundTask);
        });
      });
    }


    /// <summary>
    /// Cancelling from the progress UI calls the reporter's DoCancel; the id "NuGet" is the same
    /// for every operation.
    /// </summary>
    private static BackgroundProgress CreateTask(NuGetOperationReporter reporter) =>
      BackgroundProgressBuilder
        .Create()
        .WithId("NuGet")
        .WithTitle(Strings.NuGet__Caption.Format(reporter.Title.IMPORTANT_TODO()))
        .WithHeader(reporter.Header)
        .WithDescription(reporter.Description)
        .AsIndeterminate()
        .AsCancelable(reporter.DoCancel)
        .Build();


    /// <summary>
    /// A separate lifetime is defined so that ending it is posted to the dispatcher instead of
    /// happening on whatever thread ends the busy lifetime.
    /// </summary>
    private static Lifetime CreateTaskLifetime(Lifetime isBusyLifetime, IThreading locks)
    {
      var lifetimeDef = Lifetime.Define();
      var lt = lifetimeDef.Lifetime;
      isBusyLifetime.OnTermination(() =>
      {
        locks.Dispatcher.Invoke(RemoveTaskTitle, () =>
        {
          lifetimeDef.Terminate();
        });
      });
      return lt;
    }
  }
}
