/*
 * Marks this namespace's code as requiring the timeline snapshot zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.DotTrace.DalInterface.Zones;

namespace JetBrains.DotTrace.Sdk.SnapshotComponents.Timeline
{
  [ZoneMarker]
  public class ZoneMarker : IRequire<ITimelineSnapshotZone>
  {
  }
}
