/*
 * Implements Get-Package, whose parameter sets decide which inputs a call may combine: Project
 * needs ProjectName, Remote needs -ListAvailable and Updates needs -Updates, while Filter,
 * IncludePrerelease, First and Skip fit any set. Whatever set PowerShell picks, all ten values go
 * into one GetPackageInputData, so unset ones arrive at their defaults and the backend tells the
 * modes apart from the flags.
 */
using JetBrains.Rider.PMC.PowerShell.Completers;
using JetBrains.Rider.PMC.PowerShell.Model;
using System.Management.Automation;
using JetBrains.Annotations;

namespace JetBrains.Rider.PMC.PowerShell.Cmdlets
{
    /// <summary>
    /// \see NuGet.PackageManagement.PowerShellCmdlets.GetPackageCmdlet
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "Package", DefaultParameterSetName = ParameterAttribute.AllParameterSets)]
    [UsedImplicitly]
    [OutputType(typeof(global::NuGet.PackageManagement.PowerShellCmdlets.PowerShellPackage))]
    public class GetPackageCmdlet : RdCmdlet
    {
        private const int DefaultFirstValue = 50;

        [Parameter(Position = 0)]
        [ValidateNotNullOrEmpty]
        public string Filter { get; set; } = string.Empty;

        /// <summary>
        /// Mandatory only within the Project set, so naming a project selects that set; otherwise
        /// ProjectName is sent as an empty string.
        /// </summary>
        [Parameter(Position = 1, Mandatory = true, ValueFromPipelineByPropertyName = true, ParameterSetName = "Project")]
        [ValidateNotNullOrEmpty]
        [ArgumentCompleter(typeof(ProjectNameCompleter))]
        public string ProjectName { get; set; } = string.Empty;

        /// <summary>
        /// Source belongs only to the Remote and Updates sets, so combining it with -ProjectName
        /// fails parameter binding.
        /// </summary>
        [Parameter(ParameterSetName = "Remote")]
        [Parameter(ParameterSetName = "Updates")]
        [ValidateNotNullOrEmpty]
        [ArgumentCompleter(typeof(PackageSourceCompleter))]
        public string Source { get; set; } = string.Empty;

        [Alias("Online", "Remote")]
        [Parameter(Mandatory = true, ParameterSetName = "Remote")]
        public SwitchParameter ListAvailable { get; set; }

        [Parameter(Mandatory = true, ParameterSetName = "Updates")]
        public SwitchParameter Updates { get; set; }

        [Parameter(ParameterSetName = "Remote")]
        [Parameter(ParameterSetName = "Updates")]
        public SwitchParameter AllVersions { get; set; }

        /// <summary>
        /// PageSize belongs to the Remote set alone and is sent as 0 when it is not given.
        /// </summary>
        [Parameter(ParameterSetName = "Remote")]
        [ValidateRange(0, int.MaxValue)]
        public int PageSize { get; set; }

        [Parameter]
        [Alias("Prerelease")]
        public SwitchParameter IncludePrerelease { get; set; }

        /// <summary>
        /// Example: a plain Get-Package call sends First 50, Skip 0 and PageSize 0.
        /// </summary>
        [Parameter]
        [ValidateRange(0, int.MaxValue)]
        public virtual int First { get; set; } = DefaultFirstValue;

        [Parameter]
        [ValidateRange(0, int.MaxValue)]
        public int Skip { get; set; }

        protected override bool IsLoggingTimeDisabled => true;

        /// <inheritdoc />
        protected override CmdletProcessingSession GetProcessingSession()
        {
            return PsModuleExecutionContext.BackendModel.CreateGetPackageProcessingSession.Sync();
        }

        /// <inheritdoc />
        protected override PowerShellInputData GetInputData()
        {
            return new GetPackageInputData(Filter, ProjectName, Source, ListAvailable.IsPresent, Updates.IsPresent, AllVersions.IsPresent, IncludePrerelease.IsPresent, PageSize, First, Skip);
        }
    }
}
