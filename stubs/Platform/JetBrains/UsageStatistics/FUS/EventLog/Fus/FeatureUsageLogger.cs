// Stand-in for the vendor platform's FeatureUsageLogger, the sink of feature-usage events. The
// usage statistics service is not rebuilt: the stand-in writes each event to the log.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.UsageStatistics.FUS.EventLog.Fus
{
  [JetBrains.Application.ShellComponent]
  public class FeatureUsageLogger
  {
    private static readonly ILogger ourLogger = Logger.GetLogger(typeof(FeatureUsageLogger));

    public void Log(string groupId, int version, string eventId, IReadOnlyDictionary<string, object> data) =>
      ourLogger.Verbose($"{groupId} v{version}: {eventId} {string.Join(", ", data.Select(d => $"{d.Key}={d.Value}"))}");
  }
}
