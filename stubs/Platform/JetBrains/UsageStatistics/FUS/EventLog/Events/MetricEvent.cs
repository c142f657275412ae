// Stand-in for the vendor platform's MetricEvent: a state that an application usages collector
// reports, an event id with its data.
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.UsageStatistics.FUS.EventLog.Events
{
  public sealed class MetricEvent
  {
    public MetricEvent(string eventId, IReadOnlyDictionary<string, object> data)
    {
      EventId = eventId;
      Data = data;
    }

    public string EventId { get; }
    public IReadOnlyDictionary<string, object> Data { get; }

    public override bool Equals(object obj) => obj is MetricEvent other && other.EventId == EventId && Data.Count == other.Data.Count && Data.All(d => other.Data.TryGetValue(d.Key, out var v) && Equals(v, d.Value));
    public override int GetHashCode() => EventId.GetHashCode();
    public override string ToString() => EventId + " {" + string.Join(", ", Data.Select(d => $"{d.Key}: {d.Value}")) + "}";
  }
}
