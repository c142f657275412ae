// Stand-in for the vendor platform's ITimelineFrameworkZone: the zone of the timeline framework of
// the profiling tools.
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.Common.Timeline.Framework.Interface
{
  public interface ITimelineFrameworkZone : IZone
  {
  }
}
