using System.Management.Automation.Host;
using JetBrains.Diagnostics;

namespace JetBrains.Rider.PMC.PowerShell
{
    /// <summary>
    /// The PowerShell host that the console runs in.
    /// </summary>
    internal static class PMCHost
    {
        /// <summary>
        /// Notes the host and the major version of the PowerShell that runs the module; nothing in
        /// the module tells what else the console needs of its host.
        /// </summary>
        public static void PatchHost(PSHost host, int majorVersion)
        {
            Log.GetLog(nameof(PMCHost)).Info($"PowerShell {majorVersion} host: {host.Name} {host.Version}");
        }
    }
}
