using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Env
{
  /// <summary>
  /// The zone of the IDE backend's features; it comes with the backend's platform and the protocol
  /// model it talks to the IDE through.
  /// </summary>
  public interface IRiderFeatureZone : IZone, IRiderBackendFeatureZone, IRequire<IRiderPlatformZone>, IRequire<IRiderModelZone>
  {
  }
}
