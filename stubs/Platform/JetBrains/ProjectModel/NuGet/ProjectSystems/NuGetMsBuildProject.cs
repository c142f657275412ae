// Stand-in for the vendor platform's NuGet project of an MSBuild project that keeps its packages in
// a packages.config file, extracted into the solution's packages folder.
using JetBrains.ProjectModel.NuGet.ProjectManagement;
using NuGet.ProjectManagement;

namespace JetBrains.ProjectModel.NuGet.ProjectSystems
{
  public class NuGetMsBuildProject : MSBuildNuGetProject
  {
    public NuGetMsBuildProject(IProject project)
      : base(project.GetSolution().SolutionDirectory.Combine("packages").FullPath, project.Location.FullPath, NuGetProjectMetadata.Of(project))
    {
      Project = project;
    }

    public IProject Project { get; }

    public override string ToString() => $"NuGet project {Project.Name}";
  }
}
