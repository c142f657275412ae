// Stand-in for the profilers' common recent-snapshot API (RecentSnapshotInfo): what a snapshot's
// index file tells of its profiling session.
using System;
using System.Collections.Generic;
using JetBrains.Profiler.Configuration;
using JetBrains.Util;

namespace JetBrains.Common.Util.Snapshot.Recent
{
  public sealed class RecentSnapshotInfo
  {
    public DateTime StartTimeUtc { get; set; }
    public DateTime EndTimeUtc { get; set; }
    public string ProcessName { get; set; }
    public string CommandLine { get; set; }
    public string ConfigurationXml { get; set; }
    public IEnumerable<FileSystemPath> Modules { get; set; } = Array.Empty<FileSystemPath>();

    /// <summary>The name a snapshot is listed under: its process and the time its session started.</summary>
    public string GetPresentableName(ProfileConfiguration configuration) =>
      $"{(string.IsNullOrEmpty(ProcessName) ? "Snapshot" : ProcessName)} {StartTimeUtc.ToLocalTime():g}";
  }
}
