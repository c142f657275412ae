/*
 * Plugs legacy PackageReference projects into the NuGet project machinery. The provider's
 * CreateNuGetProject override, called from its base class, wraps a project in a project object
 * that reuses all of the .NET Core PackageReference behavior and differs only in the project type
 * it reports. The provider is registered as a solution component, so it is created with each
 * solution.
 */
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Model2.Assemblies.Interfaces;
using JetBrains.ProjectModel.MSBuild;
using JetBrains.ProjectModel.NuGet.Common;
using JetBrains.ProjectModel.NuGet.Options;
using JetBrains.ProjectModel.NuGet.PackageManagement;
using JetBrains.ProjectModel.NuGet.Shell;
using JetBrains.ProjectModel.ProjectsHost.Dependencies;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;
using JetBrains.ProjectModel.ProjectsHost.NuGet;
using JetBrains.Util;
using NuGet.PackageManagement;
using NuGet.ProjectManagement;
using NuGet.ProjectModel;

namespace JetBrains.Rider.Backend.Features.NuGet.ProjectSystems
{
  /// <summary>
  /// Inherits restore and reference handling from the .NET Core PackageReference project, so code
  /// that branches on ProjectType sees this project as LegacyPackageReference and nothing else
  /// differs.
  /// </summary>
  public class RiderNuGetLegacyPackageReferenceProject : RiderNuGetNetCorePackageReferenceProject
  {
    public RiderNuGetLegacyPackageReferenceProject(IProject project, NuGetHost nuGetHost, MsBuildProjectHost projectHost, NuGetRestoreOutputPathResolver restoreOutputPathResolver, ILogger logger) : base(project,
      nuGetHost, projectHost, restoreOutputPathResolver, logger)
    {
    }

    public override NuGetProjectType ProjectType => NuGetProjectType.LegacyPackageReference;
  }

  [SolutionComponent]
  public class RiderNuGetLegacyPackageReferenceProjectProvider : NuGetLegacyPackageReferenceProjectProviderBase
  {
    public RiderNuGetLegacyPackageReferenceProjectProvider(Lifetime lifetime, ILogger logger, ProjectDependenciesManager projectDependenciesManager,
      NuGetHost nuGetHost, NuGetOptionsProvider optionsProvider, NuGetRestoreOutputPathResolver restoreOutputPathResolver) : base(lifetime, logger,
      projectDependenciesManager, nuGetHost, optionsProvider, restoreOutputPathResolver)
    {
    }

    /// <summary>
    /// Passes its arguments through unchanged but swaps the order of nugetHost and projectHost to
    /// match the project constructor's parameter order.
    /// </summary>
    protected override NuGetProject CreateNuGetProject(IProject project, MsBuildProjectHost projectHost, NuGetHost nugetHost, NuGetRestoreOutputPathResolver nugetRestoreOutputPathResolver, ILogger logger)
    {
      return new RiderNuGetLegacyPackageReferenceProject(project, nugetHost, projectHost, nugetRestoreOutputPathResolver, logger);
    }
  }
}
