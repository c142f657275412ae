// Stand-in for the vendor platform's feature-usage event with two fields.
using System.Collections.Generic;

namespace JetBrains.UsageStatistics.FUS.EventLog.Events
{
  public class EventId2<T1, T2>
  {
    private readonly EventLogGroup myGroup;
    private readonly string myId;
    private readonly EventField<T1> myField1;
    private readonly EventField<T2> myField2;

    public EventId2(EventLogGroup group, string id, EventField<T1> field1, EventField<T2> field2)
    {
      myGroup = group;
      myId = id;
      myField1 = field1;
      myField2 = field2;
    }

    public MetricEvent Metric(T1 value1, T2 value2) =>
      new MetricEvent(myId, new Dictionary<string, object> { [myField1.Name] = value1, [myField2.Name] = value2 });

    public void Log(T1 value1, T2 value2) =>
      myGroup.Log(myId, new Dictionary<string, object> { [myField1.Name] = value1, [myField2.Name] = value2 });
  }
}
