// Stand-in for the vendor platform's provider of the NuGet projects of the solution's MSBuild
// projects that keep their packages in packages.config (every loaded project of its own that is
// neither SDK-style nor names packages in PackageReference items, but solution folders); the IDE's
// provider derives from it.
using System.Linq;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.Folders;
using JetBrains.ProjectModel.NuGet.ProjectManagement.ProjectSystems;
using JetBrains.RdBackend.Common.Features.ProjectModel.NuGet;
using JetBrains.ProjectModel.ProjectsHost.NuGet;
using NuGet.ProjectManagement;

namespace JetBrains.DocumentManagers.NuGet.ProjectSystems
{
  public class NuGetMsBuildProjectProvider : INuGetProjectSystemProvider
  {
    public NuGetMsBuildProjectProvider(Lifetime lifetime, IShellLocks locks, NuGetFolderManager folderManager)
    {
      Locks = locks;
      FolderManager = folderManager;
    }

    protected IShellLocks Locks { get; }
    protected NuGetFolderManager FolderManager { get; }

    public NuGetProject TryCreateNuGetProject(IProject project) => Create(project);

    public virtual NuGetProject Create(IProject project) => IsValid(project) ? new NuGetMsBuildProject(project) : null;

    protected bool IsValid(IProject project) =>
      project.IsProjectFromUserView() && !project.IsSolutionFolder() && !project.IsDotNetCoreProject() &&
      !RiderNuGetNetCorePackageReferenceProject.ReadPackageReferences(project).Any();
  }
}
