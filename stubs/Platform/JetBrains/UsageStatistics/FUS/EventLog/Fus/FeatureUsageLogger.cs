// Stand-in for the vendor platform's FeatureUsageLogger, the sink of feature-usage events. The
// usage statistics service is not rebuilt: the stand-in writes each event to the log and tells the
// listeners of its recorder ("FUS").
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.UsageStatistics.FUS.EventLog.Fus
{
  [JetBrains.Application.ShellComponent]
  public class FeatureUsageLogger
  {
    private const string RecorderId = "FUS";
    private static readonly ILogger ourLogger = Logger.GetLogger(typeof(FeatureUsageLogger));
    private readonly EventLogListenersManager myListeners;

    public FeatureUsageLogger(EventLogListenersManager listeners) => myListeners = listeners;

    public void Log(string groupId, int version, string eventId, IReadOnlyDictionary<string, object> data)
    {
      ourLogger.Verbose($"{groupId} v{version}: {eventId} {string.Join(", ", data.Select(d => $"{d.Key}={d.Value}"))}");
      var eventData = data.ToDictionary(d => d.Key, d => d.Value);
      var logEvent = new LogEvent(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), new LogEventGroup(groupId, version), new LogEventAction(eventId, false, eventData));
      myListeners.NotifyEventLogged(RecorderId, logEvent, eventId, eventData);
    }
  }
}
