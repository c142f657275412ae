using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.Rider.Model
{
  /// <summary>
  /// The zone of the protocol model between the IDE and its backend.
  /// </summary>
  public interface IRiderModelZone : IZone
  {
  }
}
