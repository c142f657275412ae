// Stand-in for the vendor platform's unit-test run strategy: how the IDE's unit-test runner runs the tests of a project (in a process of its own, in a host program such as a game editor, ...).
using System.Threading.Tasks;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Hosting;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;

namespace JetBrains.MelbeTra.UnitTestFramework.Execution
{
  public interface IUnitTestRunStrategy
  {
    /// <summary>Runs the run's tests in a process that the host controller starts, and files their results in the launch's session.</summary>
    Task Run(IUnitTestRun run, ITaskRunnerHostController hostController, IUnitTestResultManager resultManager);
  }
}
