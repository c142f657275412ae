// Stand-in for the vendor platform's IPerformanceSnapshotManagementZone: the zone of the management
// of the performance profiler's snapshots (recent snapshots, opening and saving).
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.Common.Util.Shell
{
  public interface IPerformanceSnapshotManagementZone : IZone
  {
  }
}
