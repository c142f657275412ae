using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.Rider.Backend.Product
{
  /// <summary>
  /// The environment zone of any product that hosts the IDE backend's shared parts.
  /// </summary>
  public interface IProductWithRiderBackendSharedEnvironmentZone : IZone
  {
  }
}
