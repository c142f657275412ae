// Stand-in for the vendor platform's IRuntimeEnvironment: what a run's test process runs on.
using JetBrains.Metadata.Access;

namespace JetBrains.MelbeTra.UnitTestFramework.Execution.Launch
{
  public interface IRuntimeEnvironment
  {
    TargetPlatform TargetPlatform { get; }
  }
}
