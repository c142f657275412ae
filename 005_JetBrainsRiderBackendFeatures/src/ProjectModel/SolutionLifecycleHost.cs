/*
 * Publishes per-solution lifecycle state to the protocol model and measures startup time.
 * Project-model readiness is mirrored directly. A Done-kind load task marks a warm start ready for
 * work and typing early. When full startup finishes, it fires BeforeFullStartupFinished, sets
 * ReadyForWork, stops the stopwatch RiderSolutionWatcher attached, logs and publishes full,
 * project-loading and cache-processing times, then ends the startup lifetime that bounds cache
 * timing.
 */
using JetBrains.Application.Components;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.ProjectModel.Tasks;
using JetBrains.Rd.Base;
using JetBrains.MelbeTra.Feature.Services.Project;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Psi.Caches;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Logging;
using JetBrains.Util.Utils.Misc;

namespace JetBrains.Rider.Backend.Features.ProjectModel
{
  [SolutionComponent]
  public class SolutionLifecycleHost
  {
    public ISource<Unit> BeforeFullStartupFinished => myBeforeFullStartupFinished;
    /// <summary>
    /// Fired before ReadyForWork is set and timings are published, so subscribers run ahead of
    /// those.
    /// </summary>
    private readonly Signal<Unit> myBeforeFullStartupFinished = new Signal<Unit>();

    public SolutionLifecycleHost(Lifetime lifetime, ILogger logger, ISolution solution, ISolutionLoadTasksScheduler scheduler,
      IProjectModelMonitor projectModelMonitor, IPsiCachesState psiCachesState,
      SolutionHostStartup solutionHostStartup, FeaturesStartupMonitor featuresStartupMonitor)
    {
      var protocolSolution = solution.GetProtocolSolution();

      projectModelMonitor.Ready.Advise(lifetime,
        isReady => protocolSolution.GetRiderSolutionLifecycle().IsProjectModelReady.SetValue(isReady));

      scheduler.EnqueueTask(new SolutionLoadTask(GetType(), "Set ReadyForWork", SolutionLoadTaskKinds.Done,
        () =>
        {
          // Only a warm start is marked ready here; otherwise readiness waits for full startup.
          if (solutionHostStartup.IsWarm)
          {
            protocolSolution.GetRiderSolutionLifecycle().ReadyForWork.SetValue(true);
            protocolSolution.SolutionLifecycle.IsReadyForTyping.SetValue(true);
          }
        }));

      // Bounds cache timing to the startup phase; terminated at the end of the full-startup
      // handler.
      var startupLifetimeDef = lifetime.CreateNested();

      var cachesProcessingStopwatch = new LifetimedStopwatch();
      // The stopwatch runs during each period in which caches are not idle, bounded by that
      // period's lifetime.
      psiCachesState.IsIdle.WhenFalse(startupLifetimeDef.Lifetime, cachesProcessingLt =>
      {
        cachesProcessingStopwatch.StartWhen(cachesProcessingLt);
      });

      featuresStartupMonitor.FullStartupFinished.Advise(lifetime, finished =>
      {
        if (!finished)
          return;

        myBeforeFullStartupFinished.Fire();
        protocolSolution.GetRiderSolutionLifecycle().ReadyForWork.SetValue(true);

        // NotNull asserts the stopwatch was attached when the solution was opened.
        var solutionLoadingStopwatch = solution.GetData(RiderSolutionWatcher.StartLoadingSolutionKey).NotNull();

        solutionLoadingStopwatch.Stop();

        var projectsLoadTime = solution.ProjectsHostContainer().GetComponent<ISolutionHost>().GetTotalReloadsTime();
        var fullTime = solutionLoadingStopwatch.ElapsedMilliseconds;
        var projectsTime = (long)projectsLoadTime.TotalMilliseconds;
        var cachesProcessingTime = cachesProcessingStopwatch.ElapsedMilliseconds;

        logger.Info($"Full Startup Time: {solutionLoadingStopwatch.Elapsed}");
        logger.Info($"Total Projects Loading Startup Time: {projectsLoadTime}");
        logger.Info($"Caches Processing Startup Time: {cachesProcessingStopwatch.Elapsed}");

        logger.LogMeasuredTime("FullStartupTime", fullTime);
        logger.LogMeasuredTime("FullProjectsLoadingStartupTime", projectsTime);
        logger.LogMeasuredTime("FullCacheStartupTime", cachesProcessingTime);

        // Splits milliseconds into hh:mm:ss with integer division; for 3,725,000 ms: hours = 1,
        // min = 62 - 60 = 2, sec = 3725 - 3600 - 120 = 5, giving 01:02:05.
        var hours = (int)(fullTime / 1000 / 60 / 60);
        var min = (int)(fullTime / 1000 / 60) - hours * 60;
        var sec = (int)(fullTime / 1000) - hours * 60 * 60 - min * 60;

        var actualTime = $"{hours:00}:{min:00}:{sec:00}";
        var timespanTostringTime = solutionLoadingStopwatch.Elapsed.ToString();
        // TimeSpan.ToString is [-][d.]hh:mm:ss[.fffffff], so for spans under a day its prefix
        // should match the hand-built string; a mismatch is logged as an error.
        if (!timespanTostringTime.StartsWith(actualTime))
        {
          logger.Error($"Invalid TimeSpan presentation. TimeSpan.ToString(): {timespanTostringTime}. " +
                       $"ActualTime: {actualTime}. " +
                       $"Ms: {fullTime}. " +
                       $"Ticks: {solutionLoadingStopwatch.Elapsed.Ticks}.");
        }

        // Carries the three millisecond timings plus whether the start was cold.
        var result = new RdStartupResult(fullTime, projectsTime, cachesProcessingTime, solutionHostStartup.IsCold);
        protocolSolution.SolutionLifecycle.FullStartupFinished.SetValue(result);
        protocolSolution.SolutionLifecycle.IsReadyForTyping.SetValue(true);
        // Stops cache timing; later IsIdle changes no longer start the stopwatch.
        startupLifetimeDef.Terminate();
      });
    }
  }
}
