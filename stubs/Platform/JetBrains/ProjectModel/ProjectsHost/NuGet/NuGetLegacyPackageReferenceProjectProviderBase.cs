// Stand-in for the vendor platform's base of the provider of the NuGet projects of projects that
// are not SDK-style but name their packages in PackageReference items; the IDE chooses the project
// type it makes.
using System.Linq;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.NuGet.Common;
using JetBrains.ProjectModel.NuGet.Options;
using JetBrains.ProjectModel.NuGet.ProjectManagement.ProjectSystems;
using JetBrains.ProjectModel.NuGet.Shell;
using JetBrains.ProjectModel.ProjectsHost.Dependencies;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;
using JetBrains.Util;
using NuGet.ProjectManagement;

namespace JetBrains.ProjectModel.ProjectsHost.NuGet
{
  public abstract class NuGetLegacyPackageReferenceProjectProviderBase : INuGetProjectSystemProvider
  {
    private readonly ILogger myLogger;
    private readonly NuGetHost myNuGetHost;
    private readonly NuGetRestoreOutputPathResolver myRestoreOutputPathResolver;

    protected NuGetLegacyPackageReferenceProjectProviderBase(Lifetime lifetime, ILogger logger, ProjectDependenciesManager projectDependenciesManager,
      NuGetHost nuGetHost, NuGetOptionsProvider optionsProvider, NuGetRestoreOutputPathResolver restoreOutputPathResolver)
    {
      myLogger = logger;
      myNuGetHost = nuGetHost;
      myRestoreOutputPathResolver = restoreOutputPathResolver;
    }

    public NuGetProject TryCreateNuGetProject(IProject project)
    {
      if (!project.IsProjectFromUserView() || project.IsSolutionFolder() || project.IsDotNetCoreProject() ||
          !RiderNuGetNetCorePackageReferenceProject.ReadPackageReferences(project).Any()) return null;
      return CreateNuGetProject(project, project.GetSolution().GetComponent<MsBuildProjectHost>(), myNuGetHost, myRestoreOutputPathResolver, myLogger);
    }

    /// <summary>The NuGet project of a project that is not SDK-style; forced, also of one that names no package yet (to migrate it).</summary>
    public NuGetProject Create(IProject project, bool force) =>
      force ? CreateNuGetProject(project, project.GetSolution().GetComponent<MsBuildProjectHost>(), myNuGetHost, myRestoreOutputPathResolver, myLogger) : TryCreateNuGetProject(project);

    protected abstract NuGetProject CreateNuGetProject(IProject project, MsBuildProjectHost projectHost, NuGetHost nugetHost, NuGetRestoreOutputPathResolver nugetRestoreOutputPathResolver, ILogger logger);
  }
}
