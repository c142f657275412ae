/*
 * Memory usage tracking for the perf-testing zone that reuses the base Rider tracker but polls at
 * a fixed, short interval.
 */
using JetBrains.Application.Components;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Parts;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Env;
using JetBrains.Util.Collections;

namespace JetBrains.Rider.Backend.Features.Diagnostics;

[SolutionComponent(Instantiation.DemandAnyThreadSafe)]
[ZoneMarker(typeof(IPerfTestingZone))]
public class PerforatorMemoryUsageTracker : RiderMemoryUsageTracker
{
  public PerforatorMemoryUsageTracker(Lifetime componentLifetime,
    ILazy<StatisticsCollector> lazyCollector) : base(componentLifetime, lazyCollector)
  {
  }

  /// <summary>
  /// The elapsed time is ignored, so every check is 50 ms after the previous one.
  /// </summary>
  protected override System.TimeSpan DelayBetweenChecks(System.TimeSpan stopwatchElapsed) =>
    50.Milliseconds();
}
