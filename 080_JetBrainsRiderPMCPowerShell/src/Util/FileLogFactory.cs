/*
 * Wraps the library's file log factory so that the module logs to one file under a
 * PackageManagerConsole folder, and passes each GetLog call to it.
 */
using System.Diagnostics;
using System.Globalization;
using System.IO;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;

namespace JetBrains.Rider.PMC.PowerShell.Util
{
    public class FileLogFactory : ILogFactory
    {
        private readonly ILogFactory _logFactory;

        public FileLogFactory(string filePath, Lifetime lifetime)
        {
            _logFactory = ConfigureLogger(filePath, lifetime);
        }

        public ILog GetLog(string category)
        {
            return _logFactory.GetLog(category);
        }

        private static ILogFactory ConfigureLogger(string logPath, Lifetime lifetime)
        {
            // Uses the process start time, not the current time, so every factory created in one
            // process targets the same file; a start at 14:05 ends the name in _1405.log.
            var timeString = Process.GetCurrentProcess().StartTime.ToLocalTime()
                .ToString("yyyy-MM-dd_HHmm", CultureInfo.InvariantCulture);
            var filePath = Path.Combine(logPath, "PackageManagerConsole", "psModule-protocol." + timeString + ".log");
            return Log.CreateFileLogFactory(lifetime, filePath);
        }
    }
}
