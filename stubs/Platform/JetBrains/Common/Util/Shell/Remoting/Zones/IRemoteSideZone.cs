// Stand-in for the vendor platform's IRemoteSideZone: the zone of the profiling tools' parts that run on the remote side of a remote session.
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.Common.Util.Shell.Remoting.Zones
{
  public interface IRemoteSideZone : IZone
  {
  }
}
