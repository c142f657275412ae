// Stand-in for the vendor platform's IModuleRuntimeEnvironment: the runtime environment of a project's build for a target framework.
using JetBrains.ProjectModel;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.MelbeTra.UnitTestFramework.Execution.Launch
{
  public interface IModuleRuntimeEnvironment : IRuntimeEnvironment
  {
    IProject Project { get; }
    TargetFrameworkId TargetFrameworkId { get; }
  }
}
