/*
 * Publishes solution startup stages to the protocol solution and reports startup timings. The
 * project model ready flag is mirrored continuously. A load task after the dumb phase marks the
 * solution ready at once on warm startup. During startup, each period when PSI caches are not idle
 * is passed to a stopwatch. When full startup finishes, the handler fires
 * BeforeFullStartupFinished and stops the loading stopwatch. It then logs and publishes total,
 * project-loading and cache timings, sets the ready flags and ends the startup lifetime.
 */
using System;
using JetBrains.Application.Components;
using JetBrains.Application.Threading;
using JetBrains.Application.Threading.TasksTracking;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Performance;
using JetBrains.ProjectModel.Tasks;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost.Impl;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Feature.Services.Project;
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
    /// <summary>
    /// Fired on full startup just before ReadyForWork is set, so subscribers run ahead of that
    /// flag.
    /// </summary>
    private readonly Signal<Unit> myBeforeFullStartupFinished = new Signal<Unit>();
    public ISource<Unit> BeforeFullStartupFinished => myBeforeFullStartupFinished;

    public SolutionLifecycleHost(
      Lifetime lifetime, ILogger logger,
      ISolution solution, ISolutionLoadTasksScheduler scheduler,
      IProjectModelMonitor projectModelMonitor, IPsiCachesState psiCachesState,
      SolutionHostStartup solutionHostStartup, FeaturesStartupMonitor featuresStartupMonitor)
    {
      var protocolSolution = solution.GetProtocolSolution();

      //set start state
      projectModelMonitor.Ready.Advise(lifetime, isReady =>
      {
        protocolSolution.GetRiderSolutionLifecycle().IsProjectModelReady.SetValue(isReady);
      });
      // Only a warm startup sets the ready flags here; otherwise they wait for the full-startup
      // handler below.
      scheduler.EnqueueTask(new SolutionLoadTask("Set ReadyForWork", SolutionLoadTaskKinds.AfterDumb, () =>
      {
        if (solutionHostStartup.IsWarm)
        {
          protocolSolution.GetRiderSolutionLifecycle().ReadyForWork.SetValue(true);
          protocolSolution.SolutionLifecycle.IsReadyForTyping.SetValue(true);
        }
      }));

      // This nested lifetime ends at full startup, so cache processing is timed only while startup
      // is in progress.
      var startupLifetimeDef = lifetime.CreateNested();

      var cachesProcessingStopwatch = new LifetimedStopwatch();
      psiCachesState.IsIdle.WhenFalse(startupLifetimeDef.Lifetime, cachesProcessingLt => cachesProcessingStopwatch.StartWhen(cachesProcessingLt));
      
      featuresStartupMonitor.FullStartupFinished.Advise(lifetime, finished =>
      {
        if (!finished)
          return;

        myBeforeFullStartupFinished.Fire();
        protocolSolution.GetRiderSolutionLifecycle().ReadyForWork.SetValue(true);

        // NotNull throws when RiderSolutionWatcher attached no stopwatch to this solution.
        var stopWatch = solution.GetData(RiderSolutionWatcher.StartLoadingSolutionKey).NotNull("solution.GetData(RiderSolutionWatcher.StartLoadingSolutionKey)");
        stopWatch.Stop();
        
        var totalProjectReloadTime = solution.ProjectsHostContainer().GetComponent<ISolutionHost>().GetTotalReloadsTime();

        var totalMs = stopWatch.ElapsedMilliseconds;
        var perfProjectsStartupTime = (long)totalProjectReloadTime.TotalMilliseconds;
        var cacheStartupTime = cachesProcessingStopwatch.ElapsedMilliseconds;

        logger.Info($"Full Startup Time: {stopWatch.Elapsed}");
        logger.Info($"Total Projects Loading Startup Time: {totalProjectReloadTime}");
        logger.Info($"Caches Processing Startup Time: {cachesProcessingStopwatch.Elapsed}");

        logger.LogMeasuredTime("FullStartupTime", totalMs);
        logger.LogMeasuredTime("FullProjectsLoadingStartupTime", perfProjectsStartupTime);
        logger.LogMeasuredTime("FullCacheStartupTime", cacheStartupTime);

        // Splits milliseconds into clock parts; for example 3,725,000 ms gives hour 1, min 62 - 60
        // = 2 and sec 3725 - 3600 - 120 = 5, which is "01:02:05".
        int hour = (int)(totalMs / 1000 / 60 / 60);
        int min = (int)(totalMs / 1000 / 60) - (hour * 60);
        int sec = (int)(totalMs / 1000) - (hour * 60 * 60) - (min * 60);

        var totalTime = string.Format($"{hour:00}:{min:00}:{sec:00}");
        var timeSpanAsString = stopWatch.Elapsed.ToString();

        // Verifying that TimeSpan.ToString() for average application startup time returns higher resolution that we expect.
        if (!timeSpanAsString.StartsWith(totalTime))
        {
          logger.Error("Invalid TimeSpan presentation. TimeSpan.ToString(): " + timeSpanAsString + ". ActualTime: " + totalTime+ ". " + String.Format("Ms: {0}. ", totalMs) + String.Format("Ticks: {0}.", stopWatch.Elapsed.Ticks));
        }

        // Carries the three durations in milliseconds and whether startup was cold.
        var result = new RdStartupResult(totalMs, perfProjectsStartupTime, cacheStartupTime, solutionHostStartup.IsCold);
        protocolSolution.SolutionLifecycle.FullStartupFinished.SetValue(result);
        
        // emit open files in editor only after FullStartupFinished appeared
        // we don't want to open files when some tab is frontend was not ready and solution was opening longer than frontend was ready to process Rd Tasks
        protocolSolution.SolutionLifecycle.IsReadyForTyping.SetValue(true);

        // Ending the startup lifetime stops cache-idle tracking, so later cache activity is not
        // counted.
        startupLifetimeDef.Terminate();
      });
    }
  }
}
