// Stand-in for the vendor platform's IHostProvider: a way of running tests (run, debug, cover, profile), which starts the test processes.
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;

namespace JetBrains.MelbeTra.UnitTestFramework.Execution.Hosting
{
  public interface IHostProvider
  {
    string ID { get; }
    HostProviderAvailability GetAvailability();
    ITaskRunnerHostController CreateHostController(IUnitTestLaunch launch);
  }
}
