// Stand-in for the vendor platform's ISolutionHost: the loading of the solution's projects.
using System.Threading.Tasks;

namespace JetBrains.ProjectModel.ProjectsHost.SolutionHost
{
  public interface ISolutionHost
  {
    IProjectHost GetProjectHost(IProjectMark projectMark);

    /// <summary>Reads the project anew; the project model tells of what changed.</summary>
    Task ReloadProjectAsync(IProjectMark projectMark, string reason);
  }
}
