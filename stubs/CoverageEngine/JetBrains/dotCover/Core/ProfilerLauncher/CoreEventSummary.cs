// Stand-in for the coverage core's summary of the events of a session's profiler cores: how many
// connections, alerts, logs and snapshots each core reported. The summary of the empty id is that
// of every core.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace JetBrains.dotCover.Core.ProfilerLauncher
{
  public class CoreEventSummary
  {
    private readonly Dictionary<Guid, int[]> myCounts = new Dictionary<Guid, int[]>();

    public void ReportConnectionEstablished(Guid coreId) => Count(coreId, 0);
    public void ReportAlert(Guid coreId) => Count(coreId, 1);
    public void ReportLogDone(Guid coreId) => Count(coreId, 2);
    public void ReportSnapshotDone(Guid coreId) => Count(coreId, 3);

    public void AppendSummary(StringBuilder builder, Guid coreId)
    {
      lock (myCounts)
      {
        var counts = coreId == Guid.Empty
          ? Enumerable.Range(0, 4).Select(i => myCounts.Values.Sum(c => c[i])).ToArray()
          : myCounts.TryGetValue(coreId, out var found) ? found : new int[4];
        builder.Append(coreId == Guid.Empty ? $"Cores: {myCounts.Count}, " : "")
          .Append($"Connections: {counts[0]}, Alerts: {counts[1]}, Logs: {counts[2]}, Snapshots: {counts[3]}");
      }
    }

    private void Count(Guid coreId, int index)
    {
      lock (myCounts)
      {
        if (!myCounts.TryGetValue(coreId, out var counts)) myCounts[coreId] = counts = new int[4];
        counts[index]++;
      }
    }
  }
}
