/*
 * Ties this namespace's components to the unit testing and test linker zones, and requires both.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.MelbeTra.UnitTestFramework;
using JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker;

namespace JetBrains.Rider.Backend.Features.AI.UnitTesting
{
  public class ZoneMarker : IRequire<IUnitTestingZone>, IRequire<ITestLinkerZone>
  {
  }
}
