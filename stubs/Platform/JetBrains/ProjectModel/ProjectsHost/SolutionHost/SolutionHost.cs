// Stand-in for the vendor platform's solution host: the projects of the solution read from MSBuild
// project files are hosted by the MSBuild project host.
using System.Linq;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;

namespace JetBrains.ProjectModel.ProjectsHost.SolutionHost
{
  [SolutionComponent]
  public class SolutionHost : ISolutionHost
  {
    private readonly ISolution mySolution;
    private readonly MsBuildProjectHost myMsBuildProjectHost;

    public SolutionHost(ISolution solution, MsBuildProjectHost msBuildProjectHost)
    {
      mySolution = solution;
      myMsBuildProjectHost = msBuildProjectHost;
    }

    public IProjectHost GetProjectHost(IProjectMark projectMark) =>
      mySolution.GetAllProjects().Any(p => Equals(p.GetProjectMark(), projectMark)) ? myMsBuildProjectHost : null;
  }
}
