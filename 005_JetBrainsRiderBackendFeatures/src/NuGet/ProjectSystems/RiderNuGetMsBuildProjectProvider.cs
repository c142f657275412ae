/*
 * Creates NuGet project objects for solution projects. It uses a Rider-specific MSBuild project
 * system when the project's host is an MsBuildProjectHost, and falls back to the base provider for
 * any other host. Creation runs through a lifetime tied to the solution, so Create returns null
 * once that lifetime has ended.
 */
using JetBrains.Application.Components;
using JetBrains.Application.Components.ComponentContainer;
using JetBrains.DocumentManagers.NuGet.ProjectSystems;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.Folders;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.RdBackend.Common.Features.ProjectModel.NuGet;
using JetBrains.Util.Threading;
using NuGet.ProjectManagement;

namespace JetBrains.Rider.Backend.Features.NuGet.ProjectSystems
{
  [SolutionComponent]
  public class RiderNuGetMsBuildProjectProvider : NuGetMsBuildProjectProvider
  {
    private readonly SynchronizedLifetime myLifetime;
    private readonly RiderNuGetBindingRedirectsManager myRiderNuGetBindingRedirectsManager;

    public RiderNuGetMsBuildProjectProvider(Lifetime lifetime, ISolution solution, NuGetFolderManager folderManager, 
      RiderNuGetBindingRedirectsManager riderNuGetBindingRedirectsManager) : base(lifetime, solution.Locks, folderManager)
    {
      myRiderNuGetBindingRedirectsManager = riderNuGetBindingRedirectsManager;
      // Create runs its body through this wrapper, so no NuGet project is built after the solution
      // lifetime has terminated.
      myLifetime = new SynchronizedLifetime(solution.GetLifetime());
    }

    public override NuGetProject Create(IProject project)
    {
      NuGetProject result = null;
      // If the lambda is skipped because the lifetime ended, result keeps its initial null.
      myLifetime.ExecuteIfNotTerminated(() =>
      {
        if (!IsValid(project))
        {
          result = null;
          return;
        }

        var mark = project.GetProjectMark();
        if (mark == null)
        {
          result = null;
          return;
        }

        // Only a project whose host for its mark is an MsBuildProjectHost gets the Rider system;
        // any other host, or none, goes to base.Create.
        if (!(project.GetSolution().ProjectsHostContainer().GetComponent<JetBrains.ProjectModel.ProjectsHost.SolutionHost.Impl.SolutionHost>().GetProjectHost(mark) is MsBuildProjectHost host))
        {
          result = base.Create(project);
          return;
        }

        var msBuildSystem = new RiderNuGetMsBuildProjectSystem(Locks,project, host, myRiderNuGetBindingRedirectsManager);
        // The local packages folder is read from the folder manager's current folders on each
        // call.
        var localPackageRepository = FolderManager.CurrentFolders.LocalPackagesFolder.Path;
        result = new NuGetMsBuildProject(msBuildSystem, localPackageRepository.FileAccessPath, project.Location.FullPath);
      });

      return result;
    }
  }
}
