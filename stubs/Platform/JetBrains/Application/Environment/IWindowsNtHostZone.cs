// Stand-in for the vendor platform's IWindowsNtHostZone: the zone of a host that runs on Windows NT.
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.Application.Environment
{
  public interface IWindowsNtHostZone : IZone
  {
  }
}
