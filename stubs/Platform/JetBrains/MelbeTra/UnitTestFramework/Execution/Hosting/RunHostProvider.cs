// Stand-in for the vendor platform's RunHostProvider: runs the test processes as they are.
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;

namespace JetBrains.MelbeTra.UnitTestFramework.Execution.Hosting
{
  [UnitTestHostProvider]
  public class RunHostProvider : IHostProvider
  {
    public string ID => "Run";
    public virtual HostProviderAvailability GetAvailability() => HostProviderAvailability.AVAILABLE;
    public virtual ITaskRunnerHostController CreateHostController(IUnitTestLaunch launch) => new ProcessHostController();
  }
}
