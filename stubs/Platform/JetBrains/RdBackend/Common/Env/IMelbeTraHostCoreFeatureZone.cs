// Stand-in for the vendor platform's IMelbeTraHostCoreFeatureZone: the zone of the host's core
// features.
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.RdBackend.Common.Env
{
  public interface IMelbeTraHostCoreFeatureZone : IZone
  {
  }
}
