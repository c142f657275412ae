// Stand-in for the vendor platform's provider of the NuGet projects of the solution's MSBuild
// projects that keep their packages in packages.config (every loaded project of its own that is
// neither SDK-style nor names packages in PackageReference items, but solution folders).
using System.Linq;
using JetBrains.ProjectModel.NuGet.ProjectSystems;
using JetBrains.ProjectModel.ProjectsHost.NuGet;
using NuGet.ProjectManagement;

namespace JetBrains.ProjectModel.NuGet.ProjectManagement.ProjectSystems
{
  [SolutionComponent]
  public class NuGetMsBuildProjectSystemProvider : INuGetProjectSystemProvider
  {
    public NuGetProject TryCreateNuGetProject(IProject project) =>
      project.IsProjectFromUserView() && !project.IsSolutionFolder() && !project.IsDotNetCoreProject() &&
      !RiderNuGetNetCorePackageReferenceProject.ReadPackageReferences(project).Any()
        ? new NuGetMsBuildProject(project)
        : null;
  }
}
