// Stand-in for the vendor platform's ISolutionToolset: the .NET toolset that the solution is built
// and run with, and the build tool the solution builds with.
using JetBrains.DataFlow;
using JetBrains.ProjectModel.BuildTools;

namespace JetBrains.ProjectModel
{
  public interface ISolutionToolset
  {
    DotNetCoreToolset GetDotNetCoreToolset();
    ISimpleSignal Changed { get; }
    IBuildTool GetBuildTool();
    /// <summary>Looks for the toolset again and tells of it.</summary>
    void Refresh();
  }
}
