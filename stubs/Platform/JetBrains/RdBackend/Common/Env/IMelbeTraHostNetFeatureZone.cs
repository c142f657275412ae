// Stand-in for the vendor platform's zone of the .NET features that the IDE backend hosts.
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.RdBackend.Common.Env
{
  public interface IMelbeTraHostNetFeatureZone : IZone
  {
  }
}
