using System.Management.Automation;
using JetBrains.Rider.PMC.PowerShell.Completers;

namespace JetBrains.Rider.PMC.PowerShell.Cmdlets
{
    /// <summary>
    /// Base of the cmdlets that complete package ids and versions from a package source.
    /// </summary>
    public abstract class RemoteCompletionCmdletBase : RdCmdlet
    {
        /// <summary>
        /// The start of the word to complete.
        /// </summary>
        [Parameter(Position = 0)]
        public string Prefix { get; set; } = string.Empty;

        [Parameter]
        [ArgumentCompleter(typeof(PackageSourceCompleter))]
        [ValidateNotNullOrEmpty]
        public string Source { get; set; } = string.Empty;

        [Parameter]
        [Alias("Prerelease")]
        public SwitchParameter IncludePrerelease { get; set; }

        protected override bool IsLoggingTimeDisabled => true;
    }
}
