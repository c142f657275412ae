using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.Rider.Backend.Env
{
  /// <summary>
  /// The zone of the backend's performance diagnostics, active unless the backend runs unit tests.
  /// </summary>
  public interface IPerformanceDiagnosticModeZone : IZone
  {
  }
}
