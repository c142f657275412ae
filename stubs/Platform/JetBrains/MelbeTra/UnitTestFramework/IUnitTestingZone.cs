// Stand-in for the vendor platform's unit-testing zone.
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.MelbeTra.UnitTestFramework
{
  public interface IUnitTestingZone : IZone
  {
  }
}
