/*
 * Implements Find-Package as a thin front end: each parameter is copied into a
 * FindPackageInputData and sent through a session created on the backend model. Defaults matter
 * because unset parameters are sent too: an empty Id, Version and Source, false for each switch, a
 * First of 20 and a Skip of 0.
 */
using JetBrains.Rider.PMC.PowerShell.Completers;
using JetBrains.Rider.PMC.PowerShell.Model;
using System.Management.Automation;
using JetBrains.Annotations;

namespace JetBrains.Rider.PMC.PowerShell.Cmdlets
{
    /// <summary>
    /// \see NuGet.PackageManagement.PowerShellCmdlets.FindPackageCmdlet
    /// </summary>
    [Cmdlet(VerbsCommon.Find, "Package")]
    [UsedImplicitly]
    [OutputType(typeof(global::NuGet.PackageManagement.PowerShellCmdlets.PowerShellPackage))]
    public class FindPackageCmdlet : RdCmdlet
    {
        /// <summary>
        /// Default for First, used when the caller does not pass -First.
        /// </summary>
        private const int MaxReturnedPackages = 20;

        /// <summary>
        /// Id has no validation, so an empty string reaches the backend when it is omitted.
        /// </summary>
        [Parameter(ValueFromPipelineByPropertyName = true, Position = 0)]
        public string Id { get; set; } = string.Empty;

        [Parameter]
        [ValidateNotNullOrEmpty]
        public string Version { get; set; } = string.Empty;

        [Parameter]
        [ArgumentCompleter(typeof(PackageSourceCompleter))]
        [ValidateNotNullOrEmpty]
        public virtual string Source { get; set; } = string.Empty;

        [Parameter]
        [Alias("Prerelease")]
        public SwitchParameter IncludePrerelease { get; set; }

        [Parameter]
        public SwitchParameter AllVersions { get; set; }

        [Parameter]
        public SwitchParameter ExactMatch { get; set; }

        [Parameter]
        public SwitchParameter StartWith { get; set; }

        /// <summary>
        /// Zero passes validation; how a First of 0 or a Skip past the last result is handled is
        /// left to the backend.
        /// </summary>
        [Parameter]
        [ValidateRange(0, int.MaxValue)]
        public virtual int First { get; set; } = MaxReturnedPackages;

        [Parameter]
        [ValidateRange(0, int.MaxValue)]
        public int Skip { get; set; }

        /// <inheritdoc />
        protected override CmdletProcessingSession GetProcessingSession()
        {
            return PsModuleExecutionContext.BackendModel.CreateFindPackageProcessingSession.Sync();
        }

        /// <inheritdoc />
        protected override PowerShellInputData GetInputData()
        {
            return new FindPackageInputData(Id, Version, Source, IncludePrerelease.IsPresent, AllVersions.IsPresent, ExactMatch.IsPresent, StartWith.IsPresent, First, Skip);
        }
    }
}
