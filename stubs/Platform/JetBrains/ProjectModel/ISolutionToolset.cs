// Stand-in for the vendor platform's ISolutionToolset: the .NET toolset that the solution is built
// and run with, the Mono runtime it runs on, and the build tool the solution builds with.
using JetBrains.Application.Platform;
using JetBrains.DataFlow;
using JetBrains.ProjectModel.BuildTools;

namespace JetBrains.ProjectModel
{
  public interface ISolutionToolset
  {
    DotNetCoreToolset GetDotNetCoreToolset();
    MonoRuntime GetMonoRuntime();
    ISimpleSignal Changed { get; }
    IBuildTool GetBuildTool();
    /// <summary>Looks for the toolset again and tells of it.</summary>
    void Refresh();
  }
}
