using JetBrains.Application.Logging.Scenarios;
using JetBrains.Util;

namespace DPA.Core.Util
{
  /// <summary>Where the log files of the analysis are, for the IDE to collect them with its own.</summary>
  public interface ILogsCollector
  {
    void RegisterLogFile(FileSystemPath file);
    void RegisterLogFilesByMask(FilesByMask filesByMask);
  }
}
