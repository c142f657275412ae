using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.Rider.Backend.Env
{
  /// <summary>
  /// The zone of the backend's internal tests (the /UnitTests key).
  /// </summary>
  public interface IInternalTestingZone : IZone
  {
  }
}
