// Stand-in for the profiling engine's IPerformanceSnapshotZone: the zone of the parts that work on a sampling or tracing snapshot.
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.DotTrace.DalInterface.Zones
{
  public interface IPerformanceSnapshotZone : IZone
  {
  }
}
