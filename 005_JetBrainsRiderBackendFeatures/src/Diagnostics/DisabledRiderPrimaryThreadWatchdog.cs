/*
 * Two shell components marked for the perf-testing zone, each declared through IHideImplementation
 * against a Rider watchdog type: one takes the place of RiderPrimaryThreadWatchdog with the plain
 * PrimaryThreadWatchdog base and nothing added, the other takes the place of its startup
 * suppressor and has no behavior.
 */
using JetBrains.Application;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Components;
using JetBrains.RdBackend.Common.Platform;
using JetBrains.Rider.Backend.Env;

namespace JetBrains.Rider.Backend.Features.Diagnostics
{
  [ShellComponent, ZoneMarker(typeof(IPerfTestingZone))]
  public class DisabledRiderPrimaryThreadWatchdog : PrimaryThreadWatchdog,
    IHideImplementation<RiderPrimaryThreadWatchdog>
  {
    public DisabledRiderPrimaryThreadWatchdog()
    {
    }
  }

  [ShellComponent, ZoneMarker(typeof(IPerfTestingZone))]
  public class DisabledRiderPrimaryThreadWatchdogStartupSuppressor :
    IHideImplementation<RiderPrimaryThreadWatchdogStartupSuppressor>
  {
    public DisabledRiderPrimaryThreadWatchdogStartupSuppressor()
    {
    }
  }
}
