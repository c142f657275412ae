using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.Rider.Backend.Env
{
  /// <summary>
  /// The zone of the IDE backend's platform parts (icons, runtime event tracing).
  /// </summary>
  public interface IRiderPlatformZone : IZone
  {
  }
}
