/*
 * Sets up logging from the command line. An XML log config model is always installed, but file
 * logging is enabled only when the EnableLogging key is present. It then uses that key's value,
 * the optional LogLevel value, the startup directory and a DotCoverUnityService subfolder, and
 * afterwards cleans up old log files in that subfolder.
 */
using JetBrains.Annotations;
using JetBrains.Application.Hosting;
using JetBrains.dotCover.Shared.Logging;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.dotCover.UnityService
{
  internal class UnityServiceLoggerInitializer
  {
    private const string LogSubFolder = "DotCoverUnityService";

    public static void Initialize(string entryPointName, [NotNull] IHostCommandLine commandLine)
    {
      LogManager.Instance.SetConfig(new XmlLogConfigModel());
      if (!commandLine.IsKeyDefined("EnableLogging"))
        return;
      string startupDirectory = commandLine.StartupDirectory;
      string enableLogging = commandLine.TryGetKeyValue("EnableLogging");
      string logLevel = commandLine.TryGetKeyValue("LogLevel");
      DotCoverLoggerInitializer.Initialize(entryPointName, startupDirectory, LogSubFolder, enableLogging, logLevel);

      Logger.CleanupOldLogFiles(Logger.LogFolderPath.Combine(LogSubFolder));
    }
  }
}
