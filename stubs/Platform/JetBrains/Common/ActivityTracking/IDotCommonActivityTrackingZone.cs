// Stand-in for the vendor platform's IDotCommonActivityTrackingZone: the zone of the profiling
// tools' activity tracking (usage statistics of their sessions).
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.Common.ActivityTracking
{
  public interface IDotCommonActivityTrackingZone : IZone
  {
  }
}
