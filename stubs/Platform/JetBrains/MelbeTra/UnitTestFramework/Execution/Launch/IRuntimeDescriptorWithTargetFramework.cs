// Stand-in for the vendor platform's IRuntimeDescriptorWithTargetFramework: a runtime of tests built for a target framework.
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.MelbeTra.UnitTestFramework.Execution.Launch
{
  public interface IRuntimeDescriptorWithTargetFramework : IRuntimeDescriptor
  {
    TargetFrameworkId TargetFrameworkId { get; }
  }
}
