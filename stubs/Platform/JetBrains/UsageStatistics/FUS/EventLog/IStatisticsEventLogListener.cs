// Stand-in for the vendor platform's IStatisticsEventLogListener: told of each event that a
// recorder of the feature-usage event log logs, as validated and as it was given.
using System.Collections.Generic;

namespace JetBrains.UsageStatistics.FUS.EventLog
{
  public interface IStatisticsEventLogListener
  {
    void OnLogEvent(LogEvent validatedEvent, string rawEventId, IDictionary<string, object> rawData);
  }
}
