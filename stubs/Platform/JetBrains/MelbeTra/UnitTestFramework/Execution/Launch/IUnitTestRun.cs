// Stand-in for the vendor platform's IUnitTestRun: one run of tests in one test process.
namespace JetBrains.MelbeTra.UnitTestFramework.Execution.Launch
{
  public interface IUnitTestRun
  {
  }
}
