// Stand-in for the memory profiler's IDotMemoryZone: the zone of the memory profiler's parts.
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.dotMemory.Shell
{
  public interface IDotMemoryZone : IZone
  {
  }
}
