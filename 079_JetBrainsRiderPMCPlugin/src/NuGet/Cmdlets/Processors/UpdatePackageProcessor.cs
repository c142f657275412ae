/*
 * Runs the update-package cmdlet: it fills the shared processing context with feeds, the selected
 * project, the prerelease flag, an optional parsed version and the list of target projects, then
 * builds one set of operation arguments. With an empty package Id it updates every package in the
 * target projects; otherwise it updates just that Id. WhatIf only writes the previewed project
 * actions to the session, while a normal run performs the install or update. With Reinstall,
 * build-integrated projects are dropped and a warning names them. Exceptions from either path are
 * written to the session instead of propagating.
 */
using JetBrains.ProjectModel;
using JetBrains.Rider.PMC.Plugin.Model.PowerShell;
using JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.ProcessingSession;
using JetBrains.Rider.PMC.Plugin.NuGet.Util;
using JetBrains.Rider.PMC.Plugin.Protocol;
using NuGet.Common;
using NuGet.PackageManagement;
using NuGet.Packaging;
using NuGet.Packaging.Core;
using NuGet.Packaging.Signing;
using NuGet.ProjectManagement;
using NuGet.ProjectManagement.Projects;
using NuGet.Resolver;
using NuGet.Versioning;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.Processors
{
    [SolutionComponent(InstantiationEx.LegacyDefault)]
    public class UpdatePackageProcessor : RdCmdletProcessor<UpdatePackageProcessingContext>
    {
        private readonly NuGetCmdletService           nuGetCmdletService;
        private readonly CmdletNuGetOperationService  nuGetOperationService;
        private readonly PMCNuGetSolutionManager      nuGetSolutionManager;
        private readonly InstalledPackageProvider     installedPackageProvider;

        public UpdatePackageProcessor(
            NuGetCmdletService nuGetCmdletService,
            CmdletNuGetOperationService nuGetOperationService,
            PMCNuGetSolutionManager nuGetSolutionManager,
            InstalledPackageProvider installedPackageProvider
        )
        {
            this.nuGetCmdletService = nuGetCmdletService;
            this.nuGetOperationService = nuGetOperationService;
            this.nuGetSolutionManager = nuGetSolutionManager;
            this.installedPackageProvider = installedPackageProvider;
        }

        protected override async Task ProcessRecordCoreAsync()
        {
            nuGetCmdletService.CheckSolutionState();

            // Feeds and project are resolved before anything reads them, because the operation
            // arguments and the single-project list both depend on them.
            Context.Feeds = await nuGetCmdletService.GetSelectedNuGetFeedsAndInvalidateCredentialsAsync(Context.InputData.Source, Context.SelectedItemProvider, Session, Lifetime);
            Context.Project = await nuGetCmdletService.GetSelectedProjectAsync(Context.InputData.ProjectName, Context.Operations, Context.SelectedItemProvider, Context.Lifetime);
            Context.AllowPrerelease = Context.InputData.IncludePrerelease;
            
            // Must run after the prerelease assignment above: it ORs a prerelease version into
            // AllowPrerelease, and doing it first would let that assignment overwrite the result.
            HandleInputVersion();

            // With no project name, every NuGet project in the solution is targeted; otherwise
            // this is a one-element list holding the selected project.
            Context.Projects = string.IsNullOrEmpty(Context.InputData.ProjectName)
                ? (await nuGetSolutionManager.GetNuGetProjectsAsync()).ToList()
                : new List<NuGetProject> { Context.Project };

            // Runs after Projects is assigned, because it reads that list.
            WarnIfParametersAreNotSupported();

            // IgnoreDependencies overrides DependencyVersion. IncludeUnlisted follows Reinstall.
            // Secondary feeds are set only when updating all packages and are null for a single
            // Id.
            var nuGetOperationArgs = new CmdletNuGetOperationArgs
            {
                AllowPrerelease         = Context.AllowPrerelease,
                DependencyBehavior      = Context.InputData.IgnoreDependencies ? DependencyBehavior.Ignore : Context.InputData.DependencyVersion.FromRd(),
                IncludeUnlisted         = Context.InputData.Reinstall,
                VersionConstraints      = DetermineVersionConstraints(), 
                PrimaryFeeds            = Context.Feeds,
                SecondaryFeeds          = string.IsNullOrEmpty(Context.InputData.Id) ? Context.Feeds : null,
                FileConflictAction      = Context.InputData.FileConflictAction.FromRd(),
            };

            if (string.IsNullOrEmpty(Context.InputData.Id))
            {
                await UpdateAllPackagesAsync(nuGetOperationArgs);
            }
            else
            {
                await UpdateSinglePackageAsync(nuGetOperationArgs);
            }
        }

        private async Task UpdateAllPackagesAsync(CmdletNuGetOperationArgs args)
        {
            try
            {
                // When Reinstall is set, only projects that are not build-integrated remain in
                // this list.
                var applicableProjects = GetApplicableProjectsAndWarnForRest(Context.Projects);

                if (Context.InputData.WhatIf)
                {
                    // One preview call covers all applicable projects, while the real update below
                    // runs once per project, one after another.
                    var preview = await nuGetOperationService.PreviewUpdatePackagesAsync(applicableProjects, args);

                    Session.WriteNuGetProjectActions(preview.ToArray());
                }
                else
                {
                    foreach (var project in applicableProjects)
                    {
                        await nuGetOperationService.UpdatePackagesAsync(project, args);
                    }
                }
            }
            catch (SignatureException e)
            {
                Session.HandleSignatureException(e);
            }
            catch (Exception ex)
            {
                Session.WriteMessage(RdMessageLevel.Error, ExceptionUtilities.DisplayMessage(ex));
            }
        }

        private async Task UpdateSinglePackageAsync(CmdletNuGetOperationArgs args)
        {
            try
            {
                // The check runs over all of Context.Projects, before the Reinstall filter, so a
                // package found only in a build-integrated project still passes it.
                if (!await IsPackageInstalledAsync())
                {
                    Session.WriteMessage(RdMessageLevel.Error, $"'{Context.InputData.Id}' was not installed in any project. Update failed.");
                    return;
                }

                var applicableProjects = GetApplicableProjectsAndWarnForRest(Context.Projects);
                // The preview is computed in both modes; in a real run it decides which projects
                // get touched.
                var nuGetProjectActions = await GetUpdateActionsAsync(applicableProjects, args);

                if (Context.InputData.WhatIf)
                {
                    Session.WriteNuGetProjectActions(nuGetProjectActions.ToArray());
                }
                else
                {
                    // Only projects with an Install or Update action are selected, and Distinct
                    // makes each one be processed once even if it has several such actions.
                    var updateProjects = nuGetProjectActions
                        .Where(a => a.NuGetProjectActionType is NuGetProjectActionType.Install or NuGetProjectActionType.Update)
                        .Select(a => a.Project)
                        .Distinct();

                    foreach (var project in updateProjects)
                    {
                        // Without a requested version only the Id is passed; with one, an exact
                        // identity built from Id and version is installed.
                        if (Context.SelectedVersion == null)
                        {
                            await nuGetOperationService.InstallPackageAsync(project, Context.InputData.Id, args);
                        }
                        else
                        {
                            var identity = new PackageIdentity(Context.InputData.Id, Context.SelectedVersion);
                            await nuGetOperationService.InstallPackageAsync(project, identity, args);
                        }
                    }
                }
            }
            catch (SignatureException e)
            {
                Session.HandleSignatureException(e);
            }
            catch (Exception ex)
            {
                Session.WriteMessage(RdMessageLevel.Error, ExceptionUtilities.DisplayMessage(ex));
            }
        }

        /// <summary>
        /// Uses the same branch on SelectedVersion as the install loop, so the preview and the
        /// install target the same package or identity.
        /// </summary>
        private async Task<IEnumerable<NuGetProjectAction>> GetUpdateActionsAsync(IEnumerable<NuGetProject> projects, CmdletNuGetOperationArgs args)
            => Context.SelectedVersion == null
                ? await nuGetOperationService.PreviewUpdatePackagesAsync(Context.InputData.Id, projects, args)
                : await nuGetOperationService.PreviewUpdatePackagesAsync(new PackageIdentity(Context.InputData.Id, Context.SelectedVersion), projects, args);

        /// <summary>
        /// Without Reinstall the given list is returned as is. With it, for example [A
        /// (build-integrated), B], the result is [B] and a warning names A; an empty input gives an
        /// empty result and no warning.
        /// </summary>
        private List<NuGetProject> GetApplicableProjectsAndWarnForRest(List<NuGetProject> applicableProjects)
        {
            if (!Context.InputData.Reinstall)
            {
                return applicableProjects;
            }

            var projects = new List<BuildIntegratedNuGetProject>();
            var packagesConfigProjects = new List<NuGetProject>();

            foreach (NuGetProject project in applicableProjects)
            {
                if (project is BuildIntegratedNuGetProject buildIntegratedNuGetProject)
                {
                    projects.Add(buildIntegratedNuGetProject);
                }
                else
                {
                    packagesConfigProjects.Add(project);
                }
            }

            WarnForReinstallOfBuildIntegratedProjects(projects);
            return packagesConfigProjects;
        }

        private void WarnForReinstallOfBuildIntegratedProjects(List<BuildIntegratedNuGetProject> projects)
        {
            // No build-integrated projects means nothing to warn about.
            if (projects.Count == 0)
            {
                return;
            }

            // Names are joined with a bare comma, e.g. "A,B".
            var projectsNames = string.Join(",", projects.Select(nuGetSolutionManager.GetUniqueNameOrName));
            var warning = $"The `-Reinstall` parameter does not apply to PackageReference based projects `{projectsNames}'.";

            Session.WriteMessage(RdMessageLevel.Warning, warning);
        }

        private async Task<bool> IsPackageInstalledAsync()
        {
            // Lookups for all projects are started together and awaited as a group.
            var installedPackageTasks = Context.Projects
                .Select(project => installedPackageProvider.GetInstalledPackageAsync(project, Context.InputData.Id, Lifetime))
                .ToList();

            await Task.WhenAll(installedPackageTasks);
            // True if at least one project returns a non-null result; an empty project list gives
            // false, which leads to the "not installed" error.
            return installedPackageTasks.Any(task => task.Result != null);
        }

        /// <summary>
        /// Checks run in order Reinstall, Safe, ToHighestMinor, so the first flag set wins. For an
        /// installed 2.3.1: Reinstall pins exactly 2.3.1, Safe allows only 2.3.x, ToHighestMinor
        /// allows any 2.x, and None allows any version.
        /// </summary>
        private VersionConstraints DetermineVersionConstraints()
        {
            if (Context.InputData.Reinstall)
            {
                return VersionConstraints.ExactMajor | VersionConstraints.ExactMinor | VersionConstraints.ExactPatch | VersionConstraints.ExactRelease;
            }
            else if (Context.InputData.Safe)
            {
                return VersionConstraints.ExactMajor | VersionConstraints.ExactMinor;
            }
            else if (Context.InputData.ToHighestMinor)
            {
                return VersionConstraints.ExactMajor;
            }
            else
            {
                return VersionConstraints.None;
            }
        }
        
        private void HandleInputVersion()
        {
            // An empty version leaves SelectedVersion and AllowPrerelease unchanged.
            if (string.IsNullOrEmpty(Context.InputData.Version))
            {
                return;
            }
            Context.SelectedVersion = VersionUtility.ParseNuGetVersion(Context.InputData.Version);
            // A prerelease version such as 1.0.0-beta turns AllowPrerelease on even without
            // IncludePrerelease; this line never turns it off.
            Context.AllowPrerelease |= Context.SelectedVersion.IsPrerelease;
        }
        
        private void WarnIfParametersAreNotSupported()
        {
            // The warning only matters when a source was given explicitly.
            if (string.IsNullOrEmpty(Context.InputData.Source))
            {
                return;
            }

            // Only build-integrated projects among the targets are named; if there are none, the
            // joined string is empty and no warning is written.
            var pmProjects = string.Join(",", Context.Projects.Where(e => e is BuildIntegratedNuGetProject).Select(nuGetSolutionManager.GetUniqueNameOrName));
            if (!string.IsNullOrEmpty(pmProjects))
            {
                var warning =
                    $"The '{nameof(Context.InputData.Source)}' parameter is not respected for the transitive package management based project(s) {pmProjects}. " +
                    "The enabled sources in your NuGet configuration will be used.";

                Session.WriteMessage(RdMessageLevel.Warning, warning);
            }
        }
    }
}
