/*
 * Creates the DPA controller scope on a dedicated sequential scheduler once the frontend has
 * published a collector mode. It terminates that scope when the solution lifetime ends. TryBracket
 * runs the creation step, and its closing step runs when the lifetime terminates. That step waits
 * for creation to succeed and then queues termination on the same scheduler that did the creation.
 */
using System.Threading.Tasks;
using DPA.Core.Assembler;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Common.Util.Tasks;
using JetBrains.DPA.Ide.Rider.Assembler;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.Concurrency.Threading;
using JetBrains.Util.Logging;
using Unit = JetBrains.Core.Unit;

namespace JetBrains.DPA.Ide.Rider.SolutionComponents
{
  [SolutionComponent(Instantiation.LegacyDefault)]
  public class RiderControllerScopeInitializer : IStartupActivity
  {
    private static readonly ILogger ourLogger = Logger.GetLogger<RiderControllerScopeInitializer>();

    public RiderControllerScopeInitializer(IShellLocks shellLocks, RiderControllerComponents controllerComponents,
      IControllerScopeConfigurator controllerScopeConfigurator,
      Lifetime lifetime)
    {
      ourLogger.Verbose("RiderControllerScopeInitializer");
      var scheduler =
        new SequentialScheduler("RiderControllerSequentialScheduler", shellLocks.Tasks.Scheduler, false);
      lifetime.TryBracket(() =>
        {
          ourLogger.Verbose("schedule scope creation");
          var creationTask = lifetime.StartAsync(scheduler,async () =>
          {
            ourLogger.Verbose("scope creation");
            var collectorModeTaskCompletionSource = new TaskCompletionSource<Unit>();
            // The scope isn't built until CollectorMode delivers a value; AdviseOnce takes only
            // that one value, and the mode itself is ignored, serving purely as a start signal.
            controllerComponents.DpaModelContainer.Model.CollectorMode.AdviseOnce(lifetime,
              mode =>
              {
                collectorModeTaskCompletionSource.SetResult(Unit.Instance);
              });
            await collectorModeTaskCompletionSource.Task;
            // The scope's lifetime descends from Eternal, not from the solution lifetime, so it
            // ends only through the Terminate queued in the closing step; KeepAlive holds the
            // ControllerScope for as long as that lifetime lives.
            return Lifetime.Define(Lifetime.Eternal, "ControllerScope", controllerScopeLifetime =>
              {
                controllerScopeLifetime.KeepAlive(new global::DPA.Core.Assembler.ControllerScope(controllerScopeLifetime, scheduler,
                  controllerScopeConfigurator));
              });
          });

          // NoAwait marks the task as deliberately not awaited here; it is still returned so the
          // closing step can act on its result.
          creationTask.NoAwait();
          return creationTask;
        },
        creationTask =>
        {
          // If creation does not succeed, OnSuccess does not run, so no termination is queued and
          // Result is never read.
          creationTask.OnSuccess(() =>
          {
            ourLogger.Verbose("schedule scope destruction");
            scheduler.Queue(() =>
            {
              ourLogger.Verbose("scope destruction");
              creationTask.Result.Terminate();
              ourLogger.Verbose("scope destructed");
            });
          });
        });
    }
  }
}
