using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.Rider.Backend.Product
{
  /// <summary>
  /// The environment zone of any product that runs the IDE backend.
  /// </summary>
  public interface IProductWithRiderBackendEnvironmentZone : IZone, IRequire<IProductWithRiderBackendSharedEnvironmentZone>
  {
  }
}
