using System.Collections.Generic;
using NuGet.ProjectManagement;
using JetBrains.Rider.PMC.Plugin.Model.PowerShell;

namespace JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.ProcessingSession
{
    /// <summary>
    /// PowerShell session context. Created to share a common context between different operations in `Get-Package` 
    /// command and reduce the number of expensive queries to Rider during a single powershell session.
    /// </summary>
    public class GetPackageProcessingContext : NuGetCmdletProcessingContext<GetPackageInputData>
    {
        /// <summary>
        /// Holds the projects once they are resolved, so each Get-Package operation in the session
        /// can reuse them without querying again.
        /// </summary>
        public IEnumerable<NuGetProject> Projects { get; set; }
    }
}
