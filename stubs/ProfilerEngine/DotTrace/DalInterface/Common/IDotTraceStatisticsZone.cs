// Stand-in for the profiling engine's IDotTraceStatisticsZone: the zone of the performance
// profiler's usage statistics.
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.DotTrace.DalInterface.Common
{
  public interface IDotTraceStatisticsZone : IZone
  {
  }
}
