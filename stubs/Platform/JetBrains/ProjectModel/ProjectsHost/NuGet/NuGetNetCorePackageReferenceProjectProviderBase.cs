// Stand-in for the vendor platform's base of the provider of the NuGet projects of SDK-style
// projects, whose packages are PackageReference items; the IDE chooses the project type it makes.
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.NuGet.Common;
using JetBrains.ProjectModel.NuGet.ProjectManagement.ProjectSystems;
using JetBrains.ProjectModel.NuGet.Shell;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;
using JetBrains.Util;
using NuGet.ProjectManagement;

namespace JetBrains.ProjectModel.ProjectsHost.NuGet
{
  public abstract class NuGetNetCorePackageReferenceProjectProviderBase : INuGetProjectSystemProvider
  {
    private readonly ILogger myLogger;
    private readonly NuGetHost myNuGetHost;

    protected NuGetNetCorePackageReferenceProjectProviderBase(Lifetime lifetime, ILogger logger, IShellLocks locks, NuGetHost nuGetHost)
    {
      myLogger = logger;
      myNuGetHost = nuGetHost;
    }

    public NuGetProject TryCreateNuGetProject(IProject project)
    {
      if (!project.IsProjectFromUserView() || project.IsSolutionFolder() || !project.IsDotNetCoreProject()) return null;
      var solution = project.GetSolution();
      return CreateNuGetProject(project, solution.GetComponent<MsBuildProjectHost>(), solution.GetComponent<NuGetRestoreOutputPathResolver>(), myNuGetHost, myLogger);
    }

    protected abstract NuGetProject CreateNuGetProject(IProject project, MsBuildProjectHost projectHost, NuGetRestoreOutputPathResolver restoreOutputPathResolver, NuGetHost nugetHost, ILogger logger);
  }
}
