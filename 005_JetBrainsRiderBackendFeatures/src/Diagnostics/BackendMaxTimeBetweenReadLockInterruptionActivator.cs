/*
 * Once a solution's component container is composed, turns on UI smoothness playback measurement
 * for that solution. The component is marked for the performance-testing zone.
 */
using JetBrains.Application;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Rider.Backend.Env;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Util;
using JetBrains.Util.Concurrency;

namespace JetBrains.Rider.Backend.Features.Diagnostics
{
  [ShellComponent]
  [ZoneMarker(typeof(IPerfTestingZone))]
  public class BackendMaxTimeBetweenReadLockInterruptionActivator
  {
    public BackendMaxTimeBetweenReadLockInterruptionActivator(RiderSolutionManager solutionManager)
    {
      // The eternal subscription fires for each composed solution, and each handler gets that
      // solution's own lifetime.
      solutionManager.SolutionContainerComposed.WhenNotNull(Lifetime.Eternal, (solutionLifetime, _) =>
      {
        UiSmoothnessToolkit.EnableForPlayback(solutionLifetime);
      });
    }
  }
}
