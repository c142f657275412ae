// Stand-in for the vendor platform's UnitTestLaunchStatus: where a launch is.

namespace JetBrains.MelbeTra.UnitTestFramework.Execution.Launch
{
  [System.Flags]
  public enum UnitTestLaunchStatus
  {
    None = 0,
    Running = 1,
    Finished = 2,
    Terminated = 4,
    /// <summary>The launch's test processes have exited.</summary>
    ProcessFinished = 8
  }
}
