using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.Rider.Backend.Env
{
  /// <summary>
  /// The zone of the IDE backend's features in its lightweight mode.
  /// </summary>
  public interface IRiderLightweightFeatureZone : IZone
  {
  }
}
