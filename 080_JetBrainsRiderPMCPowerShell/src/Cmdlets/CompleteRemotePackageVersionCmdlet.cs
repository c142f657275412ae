/*
 * Backs Complete-RemotePackageVersion, which RemotePackageVersionCompleter runs when a source is
 * known, binding Prefix, Id, Source and IncludePrerelease. It adds the package Id to the inherited
 * inputs and forwards all of them to a backend session.
 */
using JetBrains.Rider.PMC.PowerShell.Completers;
using JetBrains.Rider.PMC.PowerShell.Model;
using System.Management.Automation;
using JetBrains.Annotations;

namespace JetBrains.Rider.PMC.PowerShell.Cmdlets
{
    /// <inheritdoc />
    [Cmdlet(VerbsLifecycle.Complete, "RemotePackageVersion")]
    [UsedImplicitly]
    [OutputType(typeof(CompletionResult))]
    public class CompleteRemotePackageVersionCmdlet : RemoteCompletionCmdletBase
    {
        /// <summary>
        /// Mandatory and non-empty, so every version lookup names exactly one package.
        /// </summary>
        [Parameter(Mandatory = true, Position = 1)]
        [ValidateNotNullOrEmpty]
        public string Id { get; set; } = string.Empty;

        /// <inheritdoc />
        protected override CmdletProcessingSession GetProcessingSession()
        {
            return PsModuleExecutionContext.BackendModel.CreateCompleteRemotePackageVersionProcessingSession.Sync();
        }

        /// <inheritdoc />
        protected override PowerShellInputData GetInputData()
        {
            return new CompleteRemotePackageVersionInputData(Id, Source, IncludePrerelease.IsPresent, Prefix);
        }
    }
}
