/*
 * Declares Uninstall-Package. It binds the parameters, asks the backend for an uninstall session
 * and hands the bound values over as UninstallPackageInputData; RdCmdlet carries out all the work.
 */
using JetBrains.Rider.PMC.PowerShell.Completers;
using System.Management.Automation;
using JetBrains.Annotations;
using JetBrains.Rider.PMC.PowerShell.Model;

namespace JetBrains.Rider.PMC.PowerShell.Cmdlets
{
    /// <summary>
    /// Removes a package from a project (the selected one where no project is named).
    /// </summary>
    [Cmdlet(VerbsLifecycle.Uninstall, "Package")]
    [UsedImplicitly]
    public class UninstallPackageCmdlet : RdCmdlet
    {
        /// <summary>
        /// Id is the only mandatory parameter and can be bound by property name from piped objects.
        /// </summary>
        [Parameter(Mandatory = true,
                ValueFromPipelineByPropertyName = true,
                Position = 0)]
        [ArgumentCompleter(typeof(InstalledPackageIdCompleter))]
        public string Id { get; set; } = string.Empty;

        /// <summary>
        /// A ProjectName left at its empty default means no project is named;
        /// ValidateNotNullOrEmpty rejects only an empty value passed explicitly.
        /// </summary>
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

        [Parameter]
        public SwitchParameter WhatIf { get; set; }

        [Parameter]
        public SwitchParameter Force { get; set; }

        [Parameter]
        public SwitchParameter RemoveDependencies { get; set; }

        /// <inheritdoc />
        protected override CmdletProcessingSession GetProcessingSession()
        {
            // Sync blocks until the backend has created the session.
            return PsModuleExecutionContext.BackendModel.CreateUninstallPackageProcessingSession.Sync();
        }

        /// <inheritdoc />
        protected override PowerShellInputData GetInputData()
        {
            // Called at each phase, so each record's bound values are sent. Switches go over as
            // plain booleans, with an absent switch meaning false.
            return new UninstallPackageInputData(Id, ProjectName, Version, WhatIf.IsPresent, Force.IsPresent, RemoveDependencies.IsPresent);
        }
    }
}
