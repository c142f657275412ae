using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Rider.Backend.Env;

namespace JetBrains.Rider.Backend.Product
{
  /// <summary>
  /// The environment zone of the IDE backend product, which its host activates; it comes with the
  /// environment zones of the backend's features and shared parts.
  /// </summary>
  public interface IRiderProductEnvironmentZone : IZone, IProductWithRiderBackendEnvironmentZone, IRequire<IRiderFeatureEnvironmentZone>
  {
  }
}
