/*
 * Implements Install-Package by copying the package id, target project, version, source and option
 * switches into an InstallPackageInputData sent through a backend session. Positions 0 to 3 let a
 * call be written as Install-Package id project version source. The two nullable enum options are
 * converted to the backend's types with ToRd before sending.
 */
using System;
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
    /// \see NuGet.PackageManagement.PowerShellCmdlets.InstallPackageCommand
    /// </summary>
    [Cmdlet(VerbsLifecycle.Install, "Package")]
    [UsedImplicitly]
    public class InstallPackageCmdlet : RdCmdlet
    {
        /// <summary>
        /// Mandatory, so PowerShell itself rejects a missing or empty Id before any backend call is
        /// made.
        /// </summary>
        [Parameter(Mandatory = true,
                ValueFromPipelineByPropertyName = true,
                Position = 0)]
        [ArgumentCompleter(typeof(RemotePackageIdCompleter))]
        public virtual string Id { get; set; } = string.Empty;

        [Parameter(
            ValueFromPipelineByPropertyName = true,
            Position = 1)]
        [ValidateNotNullOrEmpty]
        [ArgumentCompleter(typeof(ProjectNameCompleter))]
        public virtual string ProjectName { get; set; } = string.Empty;

        /// <summary>
        /// RemotePackageVersionCompleter reads the bound Id, so version completion offers nothing
        /// until an Id is given.
        /// </summary>
        [Parameter(Position = 2)]
        [ValidateNotNullOrEmpty]
        [ArgumentCompleter(typeof(RemotePackageVersionCompleter))]
        public virtual string Version { get; set; } = string.Empty;

        [Parameter(Position = 3)]
        [ValidateNotNullOrEmpty]
        [ArgumentCompleter(typeof(PackageSourceCompleter))]
        public virtual string Source { get; set; } = string.Empty;

        /// <summary>
        /// WhatIf is a plain switch here, not ShouldProcess support; it is only forwarded to the
        /// backend as a bool.
        /// </summary>
        [Parameter]
        public SwitchParameter WhatIf { get; set; }

        [Parameter]
        [Alias("Prerelease")]
        public SwitchParameter IncludePrerelease { get; set; }

        [Parameter]
        public SwitchParameter IgnoreDependencies { get; set; }

        /// <summary>
        /// Stays null when not supplied, and that null also goes through ToRd.
        /// </summary>
        [Parameter]
        public FileConflictAction? FileConflictAction { get; set; }

        [Parameter]
        public DependencyBehavior? DependencyVersion { get; set; }

        /// <inheritdoc />
        protected override CmdletProcessingSession GetProcessingSession()
        {
            return PsModuleExecutionContext.BackendModel.CreateInstallPackageProcessingSession.Sync();
        }

        /// <inheritdoc />
        protected override PowerShellInputData GetInputData()
        {
            return new InstallPackageInputData(Id, ProjectName, Version, Source,
                WhatIf.IsPresent, IncludePrerelease.IsPresent, IgnoreDependencies.IsPresent,
                FileConflictAction.ToRd(), DependencyVersion.ToRd());
        }
    }
}
