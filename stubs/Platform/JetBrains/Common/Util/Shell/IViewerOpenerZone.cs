// Stand-in for the vendor platform's IViewerOpenerZone: the zone of the profilers' snapshot viewers' openers.
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.Common.Util.Shell
{
  public interface IViewerOpenerZone : IZone
  {
  }
}
