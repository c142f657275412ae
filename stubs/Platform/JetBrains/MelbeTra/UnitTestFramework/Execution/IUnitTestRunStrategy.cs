// Stand-in for the vendor platform's unit-test run strategy: how the IDE's unit-test runner runs
// the tests of a project (in a process of its own, in a host program such as a game editor, ...).
namespace JetBrains.MelbeTra.UnitTestFramework.Execution
{
  public interface IUnitTestRunStrategy
  {
  }
}
