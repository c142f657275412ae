// Stand-in for the vendor platform's RiderDotNetCliPathProvider: the `dotnet` executable of the
// solution's .NET toolset, null without one.
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Toolset;

namespace JetBrains.RdBackend.Common.Features.Runtime
{
  [SolutionComponent]
  public class RiderDotNetCliPathProvider
  {
    private readonly RiderSolutionToolset myToolset;

    public RiderDotNetCliPathProvider(RiderSolutionToolset toolset) { myToolset = toolset; }

    public string DotNetCliPath => myToolset.GetDotNetCoreToolset()?.Cli.ExePath.FullPath;
  }
}
