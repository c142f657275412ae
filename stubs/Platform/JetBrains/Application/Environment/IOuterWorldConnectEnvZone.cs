// Stand-in for the vendor platform's IOuterWorldConnectEnvZone: the zone of the features that reach
// servers outside this machine (no activator of this host turns it on).
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.Application.Environment
{
  [ZoneDefinition]
  public interface IOuterWorldConnectEnvZone : IZone
  {
  }
}
