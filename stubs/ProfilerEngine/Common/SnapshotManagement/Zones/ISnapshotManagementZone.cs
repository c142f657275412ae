// Stand-in for the profilers' common ISnapshotManagementZone: the zone of the management of recent
// snapshots.
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.Common.SnapshotManagement.Zones
{
  public interface ISnapshotManagementZone : IZone
  {
  }
}
