using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.Rider.Backend.Env
{
  /// <summary>
  /// The zone of the internal tests of the backend's shared features (the /UnitTests key).
  /// </summary>
  public interface IInternalSharedTestingZone : IZone
  {
  }
}
