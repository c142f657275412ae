/*
 * Implements Get-Project by forwarding the requested names and the all-projects switch to a
 * backend session.
 */
using System.Linq;
using JetBrains.Rider.PMC.PowerShell.Completers;
using JetBrains.Rider.PMC.PowerShell.Model;
using EnvDTE;
using System.Management.Automation;
using JetBrains.Annotations;

namespace JetBrains.Rider.PMC.PowerShell.Cmdlets
{
    /// <summary>
    /// \see NuGet.PackageManagement.PowerShellCmdlets.GetProjectCmdlet
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "Project", DefaultParameterSetName = ParameterSetByName)]
    [UsedImplicitly]
    [OutputType(typeof(Project))]
    public class GetProjectCmdlet : RdCmdlet
    {
        /// <summary>
        /// ByName is the default set, so a call with neither -Name nor -All binds to it and sends
        /// an empty name list with All false.
        /// </summary>
        private const string ParameterSetByName = "ByName";
        private const string ParameterSetAllProjects = "AllProjects";

        [Parameter(Mandatory = false, Position = 0,
            ParameterSetName = ParameterSetByName,
            ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        [ArgumentCompleter(typeof(ProjectNameCompleter))]
        public string[] Name { get; set; } = [];

        /// <summary>
        /// Mandatory within AllProjects, so -All selects that set and cannot be combined with
        /// -Name.
        /// </summary>
        [Parameter(Mandatory = true, ParameterSetName = ParameterSetAllProjects)]
        public SwitchParameter All { get; set; }

        protected override bool IsLoggingTimeDisabled => true;

        /// <inheritdoc />
        protected override CmdletProcessingSession GetProcessingSession()
        {
            return PsModuleExecutionContext.BackendModel.CreateGetProjectProcessingSession.Sync();
        }

        /// <inheritdoc />
        protected override PowerShellInputData GetInputData()
        {
            // Both values are always sent; in the AllProjects set Name stays an empty array, so
            // the list is empty.
            return new GetProjectInputData(Name.ToList(), All.IsPresent);
        }
    }
}
