using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.RiderFlow.Product
{
  /// <summary>The environment zone of the game-engine plug-in's backend, the product its host runs.</summary>
  [ZoneDefinition]
  public interface IRiderFlowProductEnvironmentZone : IZone
  {
  }
}
