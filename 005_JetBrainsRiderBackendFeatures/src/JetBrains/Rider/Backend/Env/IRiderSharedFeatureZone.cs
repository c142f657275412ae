using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.RdBackend.Common.Env;

namespace JetBrains.Rider.Backend.Env
{
  /// <summary>
  /// The zone of the IDE backend's .NET features, in its full and its lightweight mode alike; it comes
  /// with the host's .NET features.
  /// </summary>
  public interface IRiderSharedFeatureZone : IZone, IRequire<IMelbeTraHostNetFeatureZone>
  {
  }
}
