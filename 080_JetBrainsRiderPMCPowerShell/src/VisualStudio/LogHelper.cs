/*
 * Shared logger for the VisualStudio shim layer, with a helper that records unsupported
 * functionality as a warning.
 */
using JetBrains.Diagnostics;

namespace JetBrains.Rider.PMC.PowerShell.VisualStudio
{
    public static class LogHelper
    {
        public static ILog Logger => Log.GetLog("PMC.VisualStudio.Shim");

        public static void Unsupported(string functionality, string message)
        {
            Logger.Warn($"Unsupported {functionality}: {message}");
        }
    }
}
