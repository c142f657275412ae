// Stand-in for the profiling engine's IDotTraceZone: the zone of the performance profiler's parts.
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.DotTrace.DataStructures.Zones
{
  public interface IDotTraceZone : IZone
  {
  }
}
