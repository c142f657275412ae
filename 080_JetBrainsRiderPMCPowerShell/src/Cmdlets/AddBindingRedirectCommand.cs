/*
 * Implements the Add-BindingRedirect cmdlet by giving the RdCmdlet base two things: a processing
 * session created on the backend model and an input object holding the requested project names.
 * The cmdlet does no binding work itself; it only gathers parameters and forwards them.
 */
#nullable enable

using System.Linq;
using JetBrains.Rider.PMC.PowerShell.Completers;
using JetBrains.Rider.PMC.PowerShell.Model;
using NuGet.Runtime;
using System.Management.Automation;
using JetBrains.Annotations;

namespace JetBrains.Rider.PMC.PowerShell.Cmdlets
{
    /// <summary>
    /// \see NuGet.PackageManagement.PowerShellCmdlets.AddBindingRedirectCommand
    /// </summary>
    [Cmdlet(VerbsCommon.Add, "BindingRedirect")]
    [UsedImplicitly]
    [OutputType(typeof(AssemblyBinding))]
    public class AddBindingRedirectCommand : RdCmdlet
    {
        /// <summary>
        /// Project name
        /// </summary>
        [Parameter(Position = 0, ValueFromPipelineByPropertyName = true)]
        [ArgumentCompleter(typeof(ProjectNameCompleter))]
        [ValidateNotNullOrEmpty]
        public string[] ProjectName { get; set; } = [];

        /// <inheritdoc />
        protected override bool IsLoggingTimeDisabled => true;

        /// <inheritdoc />
        protected override CmdletProcessingSession GetProcessingSession()
        {
            // Waits on the backend model's Sync call to obtain the session for this command.
            return PsModuleExecutionContext.BackendModel.CreateAddBindingRedirectProcessingSession.Sync();
        }

        /// <inheritdoc />
        protected override PowerShellInputData GetInputData()
        {
            // ToList copies the names into a new list, so with no -ProjectName the default empty
            // array becomes an empty list.
            return new AddBindingRedirectInputData(ProjectName.ToList());
        }
    }
}
