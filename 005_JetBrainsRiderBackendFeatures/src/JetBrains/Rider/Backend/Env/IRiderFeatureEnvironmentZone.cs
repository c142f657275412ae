using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.Rider.Backend.Env
{
  /// <summary>
  /// The environment zone of the IDE backend's features.
  /// </summary>
  public interface IRiderFeatureEnvironmentZone : IZone
  {
  }
}
