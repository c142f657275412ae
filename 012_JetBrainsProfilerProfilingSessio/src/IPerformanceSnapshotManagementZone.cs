using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.Profiler.ProfilingSessions
{
  /// <summary>
  /// The zone of the performance profiler's sessions and snapshots in the IDE.
  /// </summary>
  [ZoneDefinition]
  public interface IPerformanceSnapshotManagementZone : IZone
  {
  }
}
