// Stand-in for the vendor platform's SweaZone: the zone of the solution-wide analysis.
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.MelbeTra.Daemon.SolutionAnalysis
{
  [ZoneDefinition]
  public interface SweaZone : IZone
  {
  }
}
