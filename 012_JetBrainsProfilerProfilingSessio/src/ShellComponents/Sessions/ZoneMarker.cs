using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Common.Util.Shell;

namespace JetBrains.Profiler.ProfilingSessions.ShellComponents.Sessions
{
  /// <summary>
  /// The sessions' shell components run where the profilers' sessions and the recent snapshots'
  /// store do.
  /// </summary>
  [ZoneMarker]
  public class ZoneMarker : IRequire<IPerformanceSnapshotManagementZone>, IRequire<IViewerOpenerZone>
  {
  }
}
