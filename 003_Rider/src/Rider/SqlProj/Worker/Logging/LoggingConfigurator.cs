using System;
using JetBrains.Diagnostics;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace Rider.SqlProj.Worker.Logging
{
  public static class LoggingConfigurator
  {
    public static ILogger SetUpLogger()
    {
      // ! For debug purposes !
      // Use MELBETRA_LOG_CONF environment variable to set the log configuration file
      var filePath = FileSystemPath.TryParse(Environment.GetEnvironmentVariable("MELBETRA_LOG_CONF"));
      // Without a valid existing file the default configuration stays in effect.
      if (filePath.IsValidAndExistFile())
        LogManager.Instance.Initialize(filePath, LogSubconfiguration.Default);

      // Set before any logger is taken so that later loggers come from this manager.
      Log.DefaultFactory = LogManager.Instance;

      return Logger.GetLogger<Program>();
    }
  }
}
