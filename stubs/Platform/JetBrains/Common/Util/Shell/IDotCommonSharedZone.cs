// Stand-in for the vendor platform's IDotCommonSharedZone: the zone of the parts that the profiling tools share.
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.Common.Util.Shell
{
  public interface IDotCommonSharedZone : IZone
  {
  }
}
