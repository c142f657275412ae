// Stand-in for the vendor platform's LogEventAction: the action of an event of the feature-usage
// event log.
using System.Collections.Generic;

namespace JetBrains.UsageStatistics.FUS.EventLog
{
  /// <summary>The event's id and data; a state event tells a value, the others how often it happened.</summary>
  public sealed class LogEventAction
  {
    public LogEventAction(string id, bool state, IDictionary<string, object> data, int count = 1)
    {
      Id = id;
      State = state;
      Data = data;
      Count = count;
    }

    public string Id { get; }
    public bool State { get; }
    public IDictionary<string, object> Data { get; }
    public int Count { get; }
  }
}
