// Stand-in for the vendor platform's reference of a project to another project file.
namespace JetBrains.ProjectModel.ProjectsHost.SolutionHost.Impl
{
  public sealed class ProjectToProjectReference
  {
    private readonly IProject myReferenced;

    public ProjectToProjectReference(string projectFilePath, IProject referenced)
    {
      ProjectFilePath = projectFilePath;
      myReferenced = referenced;
    }

    public string ProjectFilePath { get; }

    /// <summary>The solution's project that the reference names, null when the solution has none.</summary>
    public IProject ResolveResult() => myReferenced;
    public override string ToString() => ProjectFilePath;
  }
}
