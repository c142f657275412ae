/*
 * Builds the argument string for the coverage service process from a config file path and optional
 * debug and logging switches.
 */
using System.Text;
using JetBrains.Diagnostics;
using JetBrains.dotCover.UnityService.Parameters;
using JetBrains.Util;

namespace JetBrains.dotCover.RiderPlugin.Backend.UnitTesting.UnityPlugin
{
    internal static class UnityServiceProcessArgumentsBuilder
    {
        public static string Build(FileSystemPath configFilePath, bool debugMode, LoggingLevel? logLevel = null)
        {
            var arguments = new StringBuilder();
            // The config path always comes first and is quoted only when needed, so paths with
            // spaces survive; each later switch is preceded by a space.
            arguments.AppendFormat("-{0}={1}", UnityServiceCommandLineParameters.ConfigFile, CommandLineUtil.QuoteIfNeeded(configFilePath.FullPath));
            if (debugMode)
                arguments.AppendFormat(" -{0}", UnityServiceCommandLineParameters.DebugMode);
            // A level adds both the logging-enabled flag and the level itself, written in its
            // string form.
            if (logLevel != null)
            {
                arguments.AppendFormat(" -{0}", UnityServiceCommandLineParameters.LoggingEnabled);
                arguments.AppendFormat(" -{0}={1}", UnityServiceCommandLineParameters.LoggingLevel, logLevel);
            }

            return arguments.ToString();
        }
    }
}
