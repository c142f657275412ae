// Stand-in for the vendor platform's NuGet project of an MSBuild project that keeps its packages in
// a packages.config file, extracted into the solution's packages folder.
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.ProjectManagement;
using NuGet.ProjectManagement;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.NuGet
{
  public class NuGetMsBuildProject : MSBuildNuGetProject
  {
    public NuGetMsBuildProject(IProject project)
      : base(project.GetSolution().SolutionDirectory.Combine("packages").FullPath, project.Location.FullPath, NuGetProjectMetadata.Of(project))
    {
      Project = project;
    }

    /// <summary>The NuGet project of the project system's project, its packages extracted into the folder given.</summary>
    public NuGetMsBuildProject(IMSBuildProjectSystem projectSystem, string folderNuGetProjectPath, string packagesConfigFolderPath)
      : base(projectSystem, folderNuGetProjectPath, packagesConfigFolderPath)
    {
    }

    public IProject Project { get; }

    public override string ToString() => $"NuGet project {GetMetadata<string>(NuGetProjectMetadataKeys.Name)}";
  }
}
