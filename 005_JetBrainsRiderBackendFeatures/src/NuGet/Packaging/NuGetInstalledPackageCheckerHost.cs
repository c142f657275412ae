/*
 * Answers two questions the front end asks over the protocol: is an exact package version
 * installed in a project for a target framework, and is any version up to a given maximum
 * installed. The constructor registers both handlers on the solution's checker model. Each handler
 * turns the project file path into a project, then either hands the exact check to
 * NuGetInstalledPackageChecker or scans the installed references from
 * NuGetPackageReferenceTracker.
 */
using System;
using System.Linq;
using JetBrains.Diagnostics;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.Packaging;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using NuGet.Packaging;
using NuGet.Versioning;

namespace JetBrains.Rider.Backend.Features.NuGet.Packaging
{
    [SolutionComponent]
    public class NuGetInstalledPackageCheckerHost
    {
        private readonly ISolution mySolution;
        private readonly NuGetInstalledPackageChecker myInstalledPackageChecker;
        private readonly NuGetPackageReferenceTracker myPackageReferenceTracker;

        public NuGetInstalledPackageCheckerHost(ISolution solution,
            NuGetInstalledPackageChecker installedPackageChecker,
            NuGetPackageReferenceTracker packageReferenceTracker)
        {
            var nuGetCheckerHost = solution.GetProtocolSolution().GetRiderNuGetInstalledPackageCheckerHostModel();
            mySolution = solution;
            myInstalledPackageChecker = installedPackageChecker;
            myPackageReferenceTracker = packageReferenceTracker;
            // Both handlers are set on the protocol model in the constructor, so they are ready
            // once this solution component exists.
            nuGetCheckerHost.IsExactPackageInstalled.Set(IsExactPackageInstalled);
            nuGetCheckerHost.IsAnyUntilPackageInstalled.Set(IsAnyUntilPackageInstalled);
        }

        /// <summary>
        /// Uses the first project found at the path; if there is none, or no project for that mark,
        /// the NotNull checks fail with the given message instead of returning null.
        /// </summary>
        private IProject GetProjectFromPath(string projectFilePath)
        {
            var path = VirtualFileSystemPath.Parse(projectFilePath, InteractionContext.SolutionContext);
            var projectMark = mySolution.ProjectsHostContainer().GetComponent<ISolutionStructureContainer>().GetProjectsByLocation(path)
                .FirstOrDefault().NotNull($"Project mark {projectFilePath} not found in the solution");
            return mySolution.GetProjectByMark(projectMark).NotNull($"Project {projectFilePath} not found in the solution");
        }
        
        /// <summary>
        /// Matches a reference only if its target framework equals the requested one, its id
        /// matches ignoring case, and its version is not above the maximum. For example, with a
        /// maximum of 2.0.0, an installed 1.5.0 matches but 2.1.0 does not.
        /// </summary>
        private bool IsAnyUntilPackageInstalled(RdNuGetIsPackageInstalledArgs args)
        {
            var (projectPath, packageId, maxVersionString, targetFrameworkId) = args;

            var project = GetProjectFromPath(projectPath);
            var frameworkId = JetBrains.Util.Dotnet.TargetFrameworkIds.TargetFrameworkId.Create(targetFrameworkId?.PresentableName);

            var installedPackages = myPackageReferenceTracker.GetInstalledPackages(project);
            // NuGetVersion.Parse throws on a version string it cannot parse, so a malformed
            // maximum fails the request rather than returning false.
            var maxVersion = NuGetVersion.Parse(maxVersionString);

            return installedPackages.Any(reference =>
                reference.TargetFramework == frameworkId.NuGetFramework
                && reference.PackageIdentity.Id.Equals(packageId, StringComparison.OrdinalIgnoreCase)
                && reference.PackageIdentity.HasVersion
                && reference.PackageIdentity.Version != null
                && reference.PackageIdentity.Version <= maxVersion);
        }

        /// <summary>
        /// Unlike the range check, the version string is passed on unparsed, and the comparison is
        /// left to NuGetInstalledPackageChecker.
        /// </summary>
        private bool IsExactPackageInstalled(RdNuGetIsPackageInstalledArgs args)
        {
            var (projectPath, packageId, version, targetFrameworkId) = args;
            var project = GetProjectFromPath(projectPath);
            var frameworkId = JetBrains.Util.Dotnet.TargetFrameworkIds.TargetFrameworkId.Create(targetFrameworkId?.PresentableName);
            return myInstalledPackageChecker.IsPackageInstalled(project, frameworkId, packageId, version);
        }
    }
}
