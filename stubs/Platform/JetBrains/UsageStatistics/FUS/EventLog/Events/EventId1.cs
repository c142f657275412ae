// Stand-in for the vendor platform's feature-usage event with one field.
using System.Collections.Generic;

namespace JetBrains.UsageStatistics.FUS.EventLog.Events
{
  public class EventId1<T>
  {
    private readonly EventLogGroup myGroup;
    private readonly string myId;
    private readonly EventField<T> myField;

    public EventId1(EventLogGroup group, string id, EventField<T> field)
    {
      myGroup = group;
      myId = id;
      myField = field;
    }

    public void Log(T value) => myGroup.Log(myId, new Dictionary<string, object> { [myField.Name] = value });

    /// <summary>The event with the value as a metric (a state that a collector reports), not logged.</summary>
    public MetricEvent Metric(T value) => new MetricEvent(myId, new Dictionary<string, object> { [myField.Name] = value });
  }
}
