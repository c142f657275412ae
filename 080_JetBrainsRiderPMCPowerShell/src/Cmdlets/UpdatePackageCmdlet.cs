/*
 * Declares Update-Package, which binds its parameters and sends them through RdCmdlet to a backend
 * update session; the cmdlet itself does no updating.
 */
using JetBrains.Rider.PMC.PowerShell.Completers;
using System.Management.Automation;
using JetBrains.Annotations;
using JetBrains.Rider.PMC.PowerShell.Model;
using JetBrains.Rider.PMC.PowerShell.Util;
using NuGet.ProjectManagement;
using NuGet.Resolver;

namespace JetBrains.Rider.PMC.PowerShell.Cmdlets
{
    /// <summary>
    /// Updates a package (or, with no Id, every package) of a project, or of all projects where
    /// none is named.
    /// </summary>
    [Cmdlet(VerbsData.Update, "Package")]
    [UsedImplicitly]
    public class UpdatePackageCmdlet : RdCmdlet
    {
        /// <summary>
        /// Id is optional; left at its empty default it means every package. ValidateNotNullOrEmpty
        /// rejects only an empty value passed explicitly.
        /// </summary>
        [Parameter(ValueFromPipelineByPropertyName = true, Position = 0)]
        [ValidateNotNullOrEmpty]
        [ArgumentCompleter(typeof(InstalledPackageIdCompleter))]
        public string Id { get; set; } = string.Empty;

        [Parameter(ValueFromPipelineByPropertyName = true, Position = 1)]
        [ValidateNotNullOrEmpty]
        [ArgumentCompleter(typeof(ProjectNameCompleter))]
        public string ProjectName { get; set; } = string.Empty;

        /// <summary>
        /// The version to update to, completed from the package's versions in the sources.
        /// </summary>
        [Parameter]
        [ValidateNotNullOrEmpty]
        [ArgumentCompleter(typeof(RemotePackageVersionCompleter))]
        public string Version { get; set; } = string.Empty;

        [Parameter]
        [ValidateNotNullOrEmpty]
        [ArgumentCompleter(typeof(PackageSourceCompleter))]
        public string Source { get; set; } = string.Empty;

        /// <summary>
        /// Switches are sent as IsPresent, so an absent switch and an explicit -Safe:$false both
        /// become false.
        /// </summary>
        [Parameter]
        public SwitchParameter Safe { get; set; }

        [Parameter]
        public SwitchParameter ToHighestMinor { get; set; }

        [Parameter]
        public SwitchParameter Reinstall { get; set; }

        [Parameter]
        public SwitchParameter WhatIf { get; set; }

        /// <summary>
        /// Prerelease is accepted as another name for this switch.
        /// </summary>
        [Parameter]
        [Alias("Prerelease")]
        public SwitchParameter IncludePrerelease { get; set; }

        [Parameter]
        public SwitchParameter IgnoreDependencies { get; set; }

        /// <summary>
        /// Nullable, so leaving the parameter out gives null rather than the enum's first value.
        /// </summary>
        [Parameter]
        public FileConflictAction? FileConflictAction { get; set; }

        [Parameter]
        public DependencyBehavior? DependencyVersion { get; set; }

        /// <inheritdoc />
        protected override CmdletProcessingSession GetProcessingSession()
        {
            // Blocks until the backend returns a new update session.
            return PsModuleExecutionContext.BackendModel.CreateUpdatePackageProcessingSession.Sync();
        }

        /// <inheritdoc />
        protected override PowerShellInputData GetInputData()
        {
            // The arguments follow the constructor's order, with Safe, ToHighestMinor and
            // Reinstall first. Several neighbouring arguments are strings or booleans, so a
            // misordering would still compile.
            return new UpdatePackageInputData(Safe.IsPresent, ToHighestMinor.IsPresent, Reinstall.IsPresent, Id, ProjectName, Version, Source,
                WhatIf.IsPresent, IncludePrerelease.IsPresent, IgnoreDependencies.IsPresent,
                FileConflictAction.ToRd(), DependencyVersion.ToRd());
        }
    }
}
