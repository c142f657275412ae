// Stand-in for the vendor platform's ProjectHostChange: the project that the solution host changed.
namespace JetBrains.ProjectModel.ProjectsHost.SolutionHost
{
  public sealed class ProjectHostChange
  {
    public ProjectHostChange(IProjectMark projectMark) { ProjectMark = projectMark; }

    public IProjectMark ProjectMark { get; }
  }
}
