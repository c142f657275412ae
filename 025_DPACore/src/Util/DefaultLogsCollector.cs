using System.Collections.Generic;
using JetBrains.Application.Logging.Scenarios;
using JetBrains.Util;

namespace DPA.Core.Util
{
  /// <summary>The log files of the analysis that the IDE collects with its own, kept as they are registered.</summary>
  public class DefaultLogsCollector : ILogsCollector
  {
    private readonly List<FileSystemPath> myFiles = new List<FileSystemPath>();
    private readonly List<FilesByMask> myMasks = new List<FilesByMask>();

    public IReadOnlyList<FileSystemPath> LogFiles { get { lock (myFiles) return myFiles.ToArray(); } }
    public IReadOnlyList<FilesByMask> LogFilesByMask { get { lock (myFiles) return myMasks.ToArray(); } }

    public void RegisterLogFile(FileSystemPath file)
    {
      lock (myFiles) myFiles.Add(file);
    }

    public void RegisterLogFilesByMask(FilesByMask filesByMask)
    {
      lock (myFiles) myMasks.Add(filesByMask);
    }
  }
}
