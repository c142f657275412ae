using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.DPA.Protocol.Backend.EnvironmentComponents
{
  /// <summary>The zone of the runtime-analysis backend's environment: its licensed entity and log collection.</summary>
  [ZoneDefinition]
  public interface IDpaBackendEnvironmentZone : IZone
  {
  }
}
