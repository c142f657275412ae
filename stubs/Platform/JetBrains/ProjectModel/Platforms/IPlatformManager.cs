// Stand-in for the vendor platform's IPlatformManager: the compile platforms (reference-assembly
// folders) known to the application, found by the platforms providers.
using System.Collections.Generic;
using JetBrains.DataFlow;

namespace JetBrains.ProjectModel.Platforms
{
  public interface IPlatformManager
  {
    IReadOnlyList<CompilePlatform> AllPlatforms { get; }
    ISimpleSignal Changed { get; }

    /// <summary>The installed runtimes of the target framework (its identifier and version) that the project can run on.</summary>
    IEnumerable<RuntimePlatform> GetRuntimePlatforms(JetBrains.Util.Dotnet.TargetFrameworkIds.TargetFrameworkId targetFrameworkId, IProject project, string runtimeIdentifier);
  }
}
