using JetBrains.Rider.PMC.PowerShell.Completers;
using System.Management.Automation;
using JetBrains.Annotations;
using JetBrains.Rider.PMC.PowerShell.Model;
using JetBrains.Rider.PMC.PowerShell.Util;

namespace JetBrains.Rider.PMC.PowerShell.Cmdlets
{
    /// <summary>
    /// Installs the version of a package that a project holds (or the version given) into the
    /// solution's other projects: Install-Package's parameters, its Id and version completed from
    /// the installed packages.
    /// </summary>
    [Cmdlet(VerbsData.Sync, "Package")]
    [UsedImplicitly]
    public class SyncPackageCmdlet : InstallPackageCmdlet
    {
        [Parameter(Mandatory = true,
                ValueFromPipelineByPropertyName = true,
                Position = 0)]
        [ArgumentCompleter(typeof(InstalledPackageIdCompleter))]
        public override string Id { get; set; } = string.Empty;

        [Parameter(Position = 2)]
        [ValidateNotNullOrEmpty]
        [ArgumentCompleter(typeof(InstalledPackageVersionCompleter))]
        public override string Version { get; set; } = string.Empty;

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
