/*
 * Helpers for logging: tracing the values a data provider publishes, and finding the directory
 * that holds log files.
 */
using System;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace DPA.Core.Util
{
  public static class LoggerEx
  {
    public static IDataProvider<T> TraceUpdates<T>(
      this IDataProvider<T> source,
      ILogger logger,
      string providerName,
      Func<T, string> itemToText = null)
    {
      // Wraps the source only when tracing is on at call time; otherwise the same provider comes
      // back untouched. Null values print as "<null>", and a null result from itemToText falls
      // back to ToString.
      if (logger.IsTraceEnabled())
        source = source.TrackBeforeChange(update => logger.Trace("{0} updated to: {1}", providerName, update.Value != null ? (itemToText?.Invoke(update.Value) ?? update.Value.ToString()) : "<null>"));

      return source;
    }
    
    public static FileSystemPath GetLogDirectory()
    {
      // The environment variable takes precedence; an unset or empty one yields an empty path.
      var dir = FileSystemPath.TryParse(Environment.GetEnvironmentVariable("MELBETRA_HOST_LOG_DIR"));
      if (dir.IsEmpty)
      {
        var logFileName = Logger.LogFileName;
        // Falls back to the folder of the current log file, or to Logger.LogFolderPath when there
        // is no log file.
        dir = logFileName != null && !logFileName.IsEmpty ? logFileName.Parent : Logger.LogFolderPath;
      }
      return dir;
    }
  }
}
