// Stand-in for the vendor backend's MSBuild project system of NuGet's package-management engine: the
// project, its MSBuild host and the binding redirects manager that the engine's changes of a
// packages.config project would go through (the engine is not part of this build); it names the project.
using JetBrains.Application.Threading;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;
using NuGet.ProjectManagement;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.NuGet
{
  public class RiderNuGetMsBuildProjectSystem : IMSBuildProjectSystem
  {
    public RiderNuGetMsBuildProjectSystem(IShellLocks locks, IProject project, MsBuildProjectHost host, RiderNuGetBindingRedirectsManager bindingRedirectsManager)
    {
      Project = project;
    }

    public IProject Project { get; }
    public string ProjectName => Project.Name;
    public string ProjectUniqueName => Project.ProjectFileLocation.FullPath;
    public string ProjectFullPath => Project.Location.FullPath;
  }
}
