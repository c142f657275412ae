// Stand-in for the vendor platform's ISolutionToolset: the .NET toolset that the solution is built
// and run with, the Mono runtime it runs on, and the build tool the solution builds with.
using JetBrains.Application.Platform;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.ProjectModel.BuildTools;

namespace JetBrains.ProjectModel
{
  public interface ISolutionToolset
  {
    DotNetCoreToolset GetDotNetCoreToolset();
    MonoRuntime GetMonoRuntime();
    ISignal<Unit> Changed { get; }
    IBuildTool GetBuildTool();
  }
}
