// Stand-in for the vendor platform's ISolutionHost: the hosts of the solution's projects.
namespace JetBrains.ProjectModel.ProjectsHost.SolutionHost
{
  public interface ISolutionHost
  {
    IProjectHost GetProjectHost(IProjectMark projectMark);
  }
}
