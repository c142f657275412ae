// Stand-in for the vendor platform's test runner's client controller: the test runner calls it in
// the test process around the run and around each test task it runs.
using JetBrains.MelbeTra.TestRunner.Abstractions.Objects;

namespace JetBrains.MelbeTra.TestRunner.Abstractions
{
  public interface ITestRunnerClientController
  {
    void BeforeRunStarted();
    void AfterRunFinished();
    void BeforeTestStarted(RemoteTask remoteTask);
    void AfterTestFinished(RemoteTask remoteTask, ref string message, ref TestOutcome outcome);
  }
}
