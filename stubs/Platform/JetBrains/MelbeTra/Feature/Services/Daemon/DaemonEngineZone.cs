// Stand-in for the vendor platform's zone of the code-analysis engine.
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public interface DaemonEngineZone : IZone
  {
  }
}
