/*
 * Turns on the UI smoothness toolkit's playback mode for the open solution, only in the
 * perf-testing zone.
 */
using JetBrains.Application;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.Rider.Backend.Env;
using JetBrains.Util.Concurrency;

namespace JetBrains.Rider.Backend.Features.Diagnostics
{
  [ShellComponent]
  [ZoneMarker(typeof(IPerfTestingZone))]
  public class BackendMaxTimeBetweenReadLockInterruptionActivator
  {
    public BackendMaxTimeBetweenReadLockInterruptionActivator(RiderSolutionManager solutionManager)
    {
      // The callback runs once the composed solution container is set and receives a lifetime for
      // that solution, so playback mode is scoped to the solution rather than the process.
      solutionManager.SolutionContainerComposed.WhenNotNull(
        Lifetime.Eternal, (solutionLifetime, _) => 
        {
          UiSmoothnessToolkit.EnableForPlayback(solutionLifetime);
        });
    }
  }
}
