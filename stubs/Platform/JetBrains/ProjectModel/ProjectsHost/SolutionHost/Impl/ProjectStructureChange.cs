// Stand-in for the vendor platform's ProjectStructureChange: what a reload of projects changed in the
// solution's project model.
namespace JetBrains.ProjectModel.ProjectsHost.SolutionHost.Impl
{
  public sealed class ProjectStructureChange
  {
    public ProjectStructureChange(ProjectModelChange change) { Change = change; }

    public ProjectModelChange Change { get; }
  }
}
