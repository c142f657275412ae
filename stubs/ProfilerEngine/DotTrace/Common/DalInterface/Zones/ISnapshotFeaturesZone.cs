// Stand-in for the profiling engine's ISnapshotFeaturesZone: the zone of the parts that work on an open snapshot.
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.DotTrace.Common.DalInterface.Zones
{
  public interface ISnapshotFeaturesZone : IZone
  {
  }
}
