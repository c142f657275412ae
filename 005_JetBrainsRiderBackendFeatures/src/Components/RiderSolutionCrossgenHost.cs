/*
 * Registers a protocol handler once solution loading reaches its Done stage. The handler cleans up
 * the directory passed as r2rDirWithBuildVersion. It runs the cleanup as a long-running task on
 * the default scheduler and completes with Unit when the cleanup ends. The threading task
 * scheduler is supplied as the handler's async scheduler.
 */
using System.Threading.Tasks;
using JetBrains.Application.Threading;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Tasks;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Rider.Backend.Install;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Components
{
  [SolutionComponent]
  public class RiderSolutionCrossgenHost // use component name to enforce loading
  {
    public RiderSolutionCrossgenHost(ILogger logger, ISolution solution, ISolutionLoadTasksScheduler solutionLoadTasksScheduler, IThreading threading)
    {
      // Deferring the registration to a Done-stage load task means cleanup requests are served
      // only from that point of solution loading onward.
      solutionLoadTasksScheduler.EnqueueTask(new SolutionLoadTask("Init RiderSolutionCrossgenHost", SolutionLoadTaskKinds.Done, () =>
      {
        logger.Info("Initialize SolutionCrossgenModel");
        solution.GetProtocolSolution().GetSolutionCrossgenModel().RunCleanup.Set((lifetime,r2rDirWithBuildVersion) => RunCleanup(lifetime, r2rDirWithBuildVersion), asyncScheduler: threading.Tasks.Scheduler);
      }));
    }

    /// <summary>
    /// LongRunning keeps the blocking cleanup off the regular pool workers; the request lifetime is
    /// used both to start the task and by the cleanup itself.
    /// </summary>
    private static async Task<Unit> RunCleanup(Lifetime lifetime, string r2rDirWithBuildVersion)
    {
      await lifetime.Start(TaskScheduler.Default, () =>
      {
        new RiderCrossgenRunner(r2rDirWithBuildVersion.ToFileSystemPath()).CleanUp(lifetime);
      }, TaskCreationOptions.LongRunning);

      return Unit.Instance;
    }
  }
}
