// Stand-in for the vendor platform's performance testing zone.
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.Application.Environment
{
  public interface IPerfTestingZone : IZone
  {
  }
}
