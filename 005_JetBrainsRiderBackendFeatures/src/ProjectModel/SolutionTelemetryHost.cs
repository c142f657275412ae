/*
 * Times the phases of solution loading and reports them to the usage-statistics host and to the
 * log. The constructor queues a task that runs in the Finished stage and logs the scheduler's
 * per-kind totals. It then subscribes to changes of the scheduler's current task. Each change maps
 * the task kind to a coarse activity name, and consecutive tasks that share a name count as one
 * activity, which is finished and timed when a task with a different name arrives. The callback
 * keeps the open activity and its start time in captured locals that persist between calls.
 */
using System;
using JetBrains.Application.Components;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Tasks;
using JetBrains.RdBackend.Common.Features;
using JetBrains.RdBackend.Common.Features.Fus;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.ProjectModel
{
  [SolutionComponent]
  public class SolutionTelemetryHost
  {
    private readonly Lifetime myLifetime;
    private readonly ILogger myLogger;
    private readonly IFusHost myFusHost;
    private readonly ISolutionLoadTasksScheduler myScheduler;

    public SolutionTelemetryHost(Lifetime lifetime, ISolutionLoadTasksScheduler scheduler,
      ILogger logger, IFusHost fusHost)
    {
      myLifetime = lifetime;
      myFusHost = fusHost;
      myLogger = logger;
      myScheduler = scheduler;

      // Because the task is queued with kind Finished, it reads the statistics after the earlier
      // load stages have run, so the per-kind totals it logs cover those stages.
      myScheduler.EnqueueTask(new SolutionLoadTask("MeasureSolutionStartup", SolutionLoadTaskKinds.Finished,
        () =>
        {
          foreach (var task in scheduler.GetStatistics().Tasks)
          {
            // The "G" format gives the enum member's name, so a CachesStart entry is logged as
            // "SolutionLoad[CachesStart]".
            var kind = task.Key.ToString("G");
            var eventName = "SolutionLoad[" + kind + "]";
            myLogger.LogMeasuredTime(eventName, (long)task.Value.TotalMilliseconds);
          }
        }));

      ReportSolutionLoadStatistic();
    }

    private void ReportSolutionLoadStatistic()
    {
      // These two locals are captured by the callback below and live for the subscription's
      // lifetime, holding the activity that is currently open between task changes.
      ISolutionActivity currentActivity = null;
      var currentActivityStartTime = DateTime.Now;
      myScheduler.CurrentTask.Change.Advise_NewNotNull(myLifetime, args =>
      {
        var task = args.New;

        myLogger.Info("Execute task [{1}] '{0}'", task.TaskName, task.Kind);

        var activityName = GetStatisticActivityName(task.Kind);
        // A new activity starts only when the mapped name changes. For example, PreLoadingCaches
        // followed by PreCharCaches both map to "Preparing.Psi" and stay in one activity. If
        // PostPerformingInit then arrives, "Preparing.Psi" is finished and "Final.Solution.Sync"
        // is started.
        if (currentActivity == null || currentActivity.Name != activityName)
        {
          if (currentActivity != null)
          {
            currentActivity.Finish();
            // Elapsed wall-clock time since the activity began, with the fractional milliseconds
            // dropped by the cast to long.
            var time = (long)(DateTime.Now - currentActivityStartTime).TotalMilliseconds;
            myLogger.LogMeasuredTime("SolutionLoad." + currentActivity.Name, time);
          }

          // The start time is reset only after the new activity is created, so the next logged
          // duration covers just this activity.
          currentActivity = myFusHost.StartSolutionActivity(activityName);
          currentActivityStartTime = DateTime.Now;
        }
      });
    }

    private string GetStatisticActivityName(SolutionLoadTaskKinds kind)
    {
      // Several scheduler stages collapse into one reported activity. Any kind not listed here
      // falls through to "Unknown".
      switch (kind)
      {
        case SolutionLoadTaskKinds.CachesStart:
          return "Reading.Caches";
        case SolutionLoadTaskKinds.PreliminaryCreatingSolutionContainer:
        case SolutionLoadTaskKinds.PreCreatingSolutionContainer:
          return "Creating.Solution.Container";
        case SolutionLoadTaskKinds.PreCreatedSolutionContainer:
          return "Initial.Solution.Sync";
        case SolutionLoadTaskKinds.PreLoadAssemblyReferences:
        case SolutionLoadTaskKinds.PreLoadCachesForLibraries:
        case SolutionLoadTaskKinds.PreLoadingCaches:
        case SolutionLoadTaskKinds.PreInitializingModulesAndAssemblies:
        case SolutionLoadTaskKinds.PreCreatingPsiModules:
        case SolutionLoadTaskKinds.PreFoundPsiModules:
        case SolutionLoadTaskKinds.PreCharCaches:
          return "Preparing.Psi";
        case SolutionLoadTaskKinds.PostLoadCachesPerModule:
        case SolutionLoadTaskKinds.PostStartUpdatingCaches:
        case SolutionLoadTaskKinds.PostPerformingInit:
          return "Final.Solution.Sync";
        case SolutionLoadTaskKinds.Ready:
        case SolutionLoadTaskKinds.Begin:
        case SolutionLoadTaskKinds.Finished:
          return "Preparing.Features";
        case SolutionLoadTaskKinds.Idle:
          return "Done";
        default:
          return "Unknown";
      }
    }
  }
}
