using System.Management.Automation.Host;
using JetBrains.Diagnostics;

namespace JetBrains.Rider.PMC.PowerShell
{
    /// <summary>
    /// The PowerShell host that the console runs in.
    /// </summary>
    internal static class PMCHost
    {
        public static PSHost Host { get; private set; }

        /// <summary>
        /// The major version of the PowerShell that hosts the module.
        /// </summary>
        public static int MajorVersion { get; private set; }

        public static void PatchHost(PSHost host, int majorVersion)
        {
            Host = host;
            MajorVersion = majorVersion;
            Log.GetLog(nameof(PMCHost)).Info($"PowerShell {majorVersion} host: {host.Name} {host.Version}");
        }
    }
}
