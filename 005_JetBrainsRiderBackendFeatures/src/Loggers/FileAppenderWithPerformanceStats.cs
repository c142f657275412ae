/*
 * Adds a snapshot of garbage-collector counters and managed memory size after every log event
 * written to the log file. Each event first goes through the base file listener's normal
 * formatting. Then each entry in a fixed table of labelled value readers is appended as an
 * indented "name = value" line. The readers run at write time, so every event carries the figures
 * current when it was written.
 */
using System;
using System.Collections.Generic;
using JetBrains.Serialization;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Loggers
{
  public class FileAppenderWithPerformanceStats : FileLogEventListener
  {
    public FileAppenderWithPerformanceStats(string parametrizedLogFilePath) : base(parametrizedLogFilePath)
    {
    }

    public FileAppenderWithPerformanceStats(string parametrizedLogFilePath, string append) : base(parametrizedLogFilePath, append)
    {
    }

    public FileAppenderWithPerformanceStats(string parametrizedLogFilePath, string append, string rolling) : base(parametrizedLogFilePath, append, rolling)
    {
    }

    public FileAppenderWithPerformanceStats(string parametrizedLogFilePath, bool append) : base(parametrizedLogFilePath, append)
    {
    }

    public FileAppenderWithPerformanceStats(FileSystemPath path, bool append = false, Rolling rolling = null) : base(path, append, rolling)
    {
    }

    /// <summary>
    /// Label and reader pairs, read in list order for each event. GC.GetTotalMemory(false) reports
    /// the current managed heap size without forcing a collection first, so logging does not
    /// trigger garbage collection.
    /// </summary>
    private static readonly List<Pair<string, Func<string>>> ourDiagnostics = new List<Pair<string, Func<string>>>
    {
      Pair.Of("GC(0)", () => GC.CollectionCount(0).ToString()),
      Pair.Of("GC(1)", () => GC.CollectionCount(1).ToString()),
      Pair.Of("GC(2)", () => GC.CollectionCount(2).ToString()),
      Pair.Of("GC(LOH)", () => GcUtil.LohCollectionCount.ToString()),
      Pair.Of("TotalMemory", () => GC.GetTotalMemory(false).ToString()),
    };

    protected override void WriteLogEvent(UnsafeWriter writer, LogEvent logEvent)
    {
      // The base output comes first, so the stats lines follow the event text. For example, "
      // GC(0) = 12" is followed by the GC(1), GC(2), GC(LOH) and TotalMemory lines.
      base.WriteLogEvent(writer, logEvent);

      for (int i = 0; i < ourDiagnostics.Count; i++)
      {
        writer.WriteStringContent("    ");
        writer.WriteStringContent(ourDiagnostics[i].First);
        writer.WriteStringContent(" = ");
        writer.WriteStringContent(ourDiagnostics[i].Second());
        writer.WriteStringContent("\n");
      }
    }
  }
}
