// Stand-in for the vendor platform's record of a project that could not be loaded, and why.
namespace JetBrains.ProjectModel.ProjectsHost.SolutionHost.Impl
{
  public sealed class UnloadedProject
  {
    public UnloadedProject(IProjectMark projectMark, string reason)
    {
      ProjectMark = projectMark;
      Reason = reason;
    }

    public IProjectMark ProjectMark { get; }
    public string Reason { get; }
    public override string ToString() => $"{ProjectMark.Name}: {Reason}";
  }
}
