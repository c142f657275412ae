// Stand-in for the vendor platform's ILocalSideZone: the zone of the profiling tools' parts that run on the local side of a remote session.
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.Common.Util.Shell.Remoting.Zones
{
  public interface ILocalSideZone : IZone
  {
  }
}
