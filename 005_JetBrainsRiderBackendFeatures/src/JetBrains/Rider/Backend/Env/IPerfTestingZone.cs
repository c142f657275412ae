using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.Rider.Backend.Env
{
  /// <summary>
  /// The zone of the backend's performance tests (the /PerfTests key).
  /// </summary>
  public interface IPerfTestingZone : IZone
  {
  }
}
