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
    /// Installs the version of a package that a project holds (or the version given) into the
    /// solution's other projects.
    /// </summary>
    [Cmdlet(VerbsData.Sync, "Package")]
    [UsedImplicitly]
    public class SyncPackageCmdlet : RdCmdlet
    {
        [Parameter(Mandatory = true,
                ValueFromPipelineByPropertyName = true,
                Position = 0)]
        [ArgumentCompleter(typeof(InstalledPackageIdCompleter))]
        public string Id { get; set; } = string.Empty;

        [Parameter(
            ValueFromPipelineByPropertyName = true,
            Position = 1)]
        [ValidateNotNullOrEmpty]
        [ArgumentCompleter(typeof(ProjectNameCompleter))]
        public string ProjectName { get; set; } = string.Empty;

        [Parameter(Position = 2)]
        [ValidateNotNullOrEmpty]
        [ArgumentCompleter(typeof(InstalledPackageVersionCompleter))]
        public string Version { get; set; } = string.Empty;

        [Parameter(Position = 3)]
        [ValidateNotNullOrEmpty]
        [ArgumentCompleter(typeof(PackageSourceCompleter))]
        public string Source { get; set; } = string.Empty;

        [Parameter]
        public SwitchParameter WhatIf { get; set; }

        [Parameter]
        [Alias("Prerelease")]
        public SwitchParameter IncludePrerelease { get; set; }

        [Parameter]
        public SwitchParameter IgnoreDependencies { get; set; }

        [Parameter]
        public FileConflictAction? FileConflictAction { get; set; }

        [Parameter]
        public DependencyBehavior? DependencyVersion { get; set; }

        /// <inheritdoc />
        protected override CmdletProcessingSession GetProcessingSession()
        {
            return PsModuleExecutionContext.BackendModel.CreateSyncPackageProcessingSession.Sync();
        }

        /// <inheritdoc />
        protected override PowerShellInputData GetInputData()
        {
            return new SyncPackageInputData(Id, ProjectName, Version, Source,
                WhatIf.IsPresent, IncludePrerelease.IsPresent, IgnoreDependencies.IsPresent,
                FileConflictAction.ToRd(), DependencyVersion.ToRd());
        }
    }
}
