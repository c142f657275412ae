// Stand-in for the vendor platform's internal testing zone.
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.Application.Environment
{
  public interface IInternalTestingZone : IZone
  {
  }
}
