// Stand-in for the profiling engine's ITimelineSnapshotZone: the zone of the parts that work on a timeline snapshot.
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.DotTrace.DalInterface.Zones
{
  public interface ITimelineSnapshotZone : IZone
  {
  }
}
