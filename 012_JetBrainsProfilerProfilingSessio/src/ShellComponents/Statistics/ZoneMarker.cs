/*
 * Declares that components in this namespace require the activity tracking, performance snapshot
 * management and viewer opener zones.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Common.ActivityTracking;
using JetBrains.Common.Util.Shell;

namespace JetBrains.Profiler.ProfilingSessions.ShellComponents.Statistics
{
  [ZoneMarker]
  public class ZoneMarker: IRequire<IDotCommonActivityTrackingZone>, IRequire<IPerformanceSnapshotManagementZone>
    , IRequire<IViewerOpenerZone>
  {
  }
}
