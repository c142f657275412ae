using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.RiderFlow.Env
{
  /// <summary>The zone of the game-engine plug-in's features in its backend.</summary>
  [ZoneDefinition]
  public interface IRiderFlowFeatureZone : IZone
  {
  }
}
