using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.Rider.Backend.Env
{
  /// <summary>
  /// The zone of the backend's features in Radler mode, in both modes alike.
  /// </summary>
  public interface ICLionSharedFeatureZone : IZone
  {
  }
}
