// Stand-in for the vendor platform's DaemonZone: the zone of the background analysis of documents.
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public interface DaemonZone : IZone
  {
  }
}
