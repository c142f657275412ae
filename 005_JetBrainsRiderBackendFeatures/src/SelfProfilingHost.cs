/*
 * Serves the protocol's "ensure prerequisite" request, which makes sure the dotMemory or dotTrace
 * self-profiling tool is present. The constructor binds the handler, and the dispatcher runs the
 * handler and its response on one sequential scheduler. The handler returns a result object at
 * once and fills its `Progress` and `Result` properties later from background work. All progress
 * updates and the final outcome are posted onto that same scheduler. Progress updates are
 * throttled so the protocol is not flooded.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Help.ExceptionReport.SelfProfilingTool;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Impl;
using JetBrains.Profiler.SelfApi;
using JetBrains.Rd.Tasks;
using JetBrains.RdBackend.Common.Env;
using JetBrains.RdBackend.Common.Features;
using JetBrains.Rider.Backend.Platform.Bitness;
using JetBrains.Rider.Model;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.Concurrency.Threading;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features
{
  [ShellComponent]
  public class SelfProfilingHost
  {
    private readonly SequentialScheduler mySelfProfilingScheduler;

    public SelfProfilingHost(Lifetime lifetime, [NotNull] ShellRdDispatcher dispatcher, IShellLocks threading,
      [NotNull] SelfProfilingModel selfProfilingModel)
    {
      // A sequential scheduler runs queued work one item at a time on the shell task scheduler, so
      // progress updates and result writes never overlap.
      mySelfProfilingScheduler = new SequentialScheduler("Self profiling scheduler", threading.Tasks.Scheduler, false);
      // The dispatcher must be allowed to use this scheduler before the handler below can run on
      // it; the permission ends with `lifetime`.
      dispatcher.AllowScheduler(lifetime, mySelfProfilingScheduler);

      // Both handling the request and sending its response happen on the self-profiling scheduler.
      selfProfilingModel.EnsurePrerequisite.Set(EnsurePrerequisiteAsync, mySelfProfilingScheduler, mySelfProfilingScheduler);
    }

    /// <summary>
    /// Returns before any download runs; callers watch `Result`, which becomes success, or failure
    /// carrying the exception message.
    /// </summary>
    private PrerequisiteBindableResult EnsurePrerequisiteAsync(Lifetime lifetime, PrerequisiteInfo info)
    {
      var result = new PrerequisiteBindableResult();

      lifetime.StartAsync(mySelfProfilingScheduler,
        async () =>
        {
          try
          {
            var progress = new ProgressAdapter(result, mySelfProfilingScheduler);
            // A configured custom NuGet feed brings its own API version; without one the default
            // feed is used with V3.
            var (uri, api) = SelfProfilingTool.CustomNugetUrl;
            await EnsureAsync(lifetime, info.SelfProfilingToolLocation, progress, uri, uri != null ? api : NuGetApi.V3,
              info.ProfilerKind);
            result.Result.Value = new DownloadResult(true, null);
          }
          catch (Exception e)
          {
            // Any exception, including cancellation through `lifetime`, is turned into a failed
            // result instead of being raised to the caller.
            result.Result.Value = new DownloadResult(false, e.Message);
          }
        }).NoAwait();

      return result;
    }

    private static async Task EnsureAsync(Lifetime lifetime, string selfProfilingToolLocation, ProgressAdapter progress,
      Uri uri, NuGetApi api, ProfilerKind kind)
    {
      // Any profiler kind other than dotMemory is handled as dotTrace.
      if (kind == ProfilerKind.DotMemory)
        await DotMemory.EnsurePrerequisiteAsync(lifetime, progress, uri, api, selfProfilingToolLocation);
      else
        await DotTrace.EnsurePrerequisiteAsync(lifetime, progress, uri, api, selfProfilingToolLocation);
    }

    /// <summary>
    /// Converts percentage progress from the profiler API into the 0–1 fraction that the protocol
    /// expects, sending at most one update per 100 ms.
    /// </summary>
    private class ProgressAdapter : IProgress<double>
    {
      [NotNull] private readonly PrerequisiteBindableResult myResult;
      [NotNull] private readonly SequentialScheduler myScheduler;
      [NotNull] private readonly Stopwatch myStopwatch;

      public ProgressAdapter([NotNull] PrerequisiteBindableResult result, [NotNull] SequentialScheduler scheduler)
      {
        myResult = result;
        myScheduler = scheduler;
        myStopwatch = new Stopwatch();
      }

      public void Report(double value)
      {
        // The stopwatch is read and restarted only inside work queued on the sequential scheduler,
        // so it needs no lock.
        myScheduler.Queue(() =>
        {
          // The first report always passes because the stopwatch is not running yet; later reports
          // within 100 ms of the last sent one are dropped.
          if (myStopwatch.IsRunning && myStopwatch.Elapsed <= TimeSpan.FromMilliseconds(100))
            return;

          // Example: Report(42) sets `Progress` to 0.42.
          myResult.Progress.Value = value / 100;
          myStopwatch.Restart();
        });
      }
    }
  }
}
