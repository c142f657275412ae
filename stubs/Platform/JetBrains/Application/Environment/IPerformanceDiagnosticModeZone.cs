// Stand-in for the vendor platform's performance diagnostic mode zone.
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.Application.Environment
{
  public interface IPerformanceDiagnosticModeZone : IZone
  {
  }
}
