// Stand-in for the vendor platform's test-linker zone (the links between tests and the code they test).
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker
{
  public interface ITestLinkerZone : IZone
  {
  }
}
