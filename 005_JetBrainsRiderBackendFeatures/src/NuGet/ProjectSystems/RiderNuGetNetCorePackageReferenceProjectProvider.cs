/*
 * Solution component that gives the shared package-reference project provider a Rider-specific
 * project type. The constructor passes its lifetime, logger, locks and NuGet host straight to the
 * base class. Whenever the base asks for a project, the factory override creates a
 * RiderNuGetNetCorePackageReferenceProject.
 */
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.Shell;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;
using JetBrains.ProjectModel.ProjectsHost.NuGet;
using JetBrains.Util;
using NuGet.ProjectManagement;

namespace JetBrains.Rider.Backend.Features.NuGet.ProjectSystems
{
    [SolutionComponent]
    public class RiderNuGetNetCorePackageReferenceProjectProvider : NuGetNetCorePackageReferenceProjectProviderBase
    {
        public RiderNuGetNetCorePackageReferenceProjectProvider(Lifetime lifetime, ILogger logger, IShellLocks locks, NuGetHost nuGetHost) : base(lifetime, logger, locks, nuGetHost)
        {
        }

        protected override NuGetProject CreateNuGetProject(IProject project, MsBuildProjectHost projectHost, JetBrains.ProjectModel.NuGet.Common.NuGetRestoreOutputPathResolver restoreOutputPathResolver, NuGetHost nugetHost, ILogger logger)
        {
            // The project constructor takes the NuGet host before the project host, which is the
            // reverse of this method's parameter order.
            return new RiderNuGetNetCorePackageReferenceProject(project, nugetHost, projectHost, restoreOutputPathResolver, logger);
        }
    }
}
