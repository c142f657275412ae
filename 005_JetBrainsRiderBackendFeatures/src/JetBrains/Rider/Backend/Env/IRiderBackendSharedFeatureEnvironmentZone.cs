using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.Rider.Backend.Env
{
  /// <summary>
  /// The environment zone of the IDE backend's features that its products share.
  /// </summary>
  public interface IRiderBackendSharedFeatureEnvironmentZone : IZone
  {
  }
}
