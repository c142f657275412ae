/*
 * Declares through IRequire that components in this namespace need the test linker zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker;

namespace JetBrains.Rider.Backend.Features.UnitTesting.Features.CreateTest
{
  [ZoneMarker]
  public class ZoneMarker : IRequire<ITestLinkerZone>
  {
  }
}
