/*
 * Supplies the NuGet runtime detector with the .NET Core toolset by forwarding to the solution's
 * toolset service rather than detecting it itself, with one instance per solution.
 */
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.BuildTools;
using JetBrains.ProjectModel.NuGet.Common;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;

namespace JetBrains.Rider.Backend.Features.NuGet
{
  [SolutionInstanceComponent]
  public class RiderNuGetRuntimeInformationDetector : NuGetRuntimeInformationDetector
  {
    private readonly ISolutionToolset mySolutionToolset;

    public RiderNuGetRuntimeInformationDetector(ISolutionToolset solutionToolset)
    {
      mySolutionToolset = solutionToolset;
    }

    /// <summary>
    /// Every call asks the solution toolset again, so the result follows whatever toolset the
    /// solution currently holds.
    /// </summary>
    public override DotNetCoreToolset GetDotNetCoreToolset()
    {
      return mySolutionToolset.GetDotNetCoreToolset();
    }
  }
}
