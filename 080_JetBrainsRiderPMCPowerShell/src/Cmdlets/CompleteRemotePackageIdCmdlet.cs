/*
 * Backs the Complete-RemotePackageId command by asking the backend model for a session and packing
 * the inherited Source, IncludePrerelease and Prefix values as its input.
 */
using JetBrains.Rider.PMC.PowerShell.Completers;
using JetBrains.Rider.PMC.PowerShell.Model;
using System.Management.Automation;
using JetBrains.Annotations;

namespace JetBrains.Rider.PMC.PowerShell.Cmdlets
{
    /// <inheritdoc />
    [Cmdlet(VerbsLifecycle.Complete, "RemotePackageId")]
    [UsedImplicitly]
    [OutputType(typeof(CompletionResult))]
    public class CompleteRemotePackageIdCmdlet : RemoteCompletionCmdletBase
    {
        /// <inheritdoc />
        protected override CmdletProcessingSession GetProcessingSession()
        {
            return PsModuleExecutionContext.BackendModel.CreateCompleteRemotePackageIdProcessingSession.Sync();
        }

        /// <inheritdoc />
        protected override PowerShellInputData GetInputData()
        {
            // IsPresent turns the switch into a bool, so an absent switch is sent as false.
            return new CompleteRemotePackageIdInputData(Source, IncludePrerelease.IsPresent, Prefix);
        }
    }
}
