// Stand-in for the vendor platform's IUnitTestingSettings: the unit-test runner's settings of the solution.

namespace JetBrains.MelbeTra.UnitTestFramework.Settings
{
  public interface IUnitTestingSettings
  {
  }
}
