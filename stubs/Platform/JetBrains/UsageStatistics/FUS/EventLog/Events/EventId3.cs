// Stand-in for the vendor platform's feature-usage event with three fields.
using System.Collections.Generic;

namespace JetBrains.UsageStatistics.FUS.EventLog.Events
{
  public class EventId3<T1, T2, T3>
  {
    private readonly EventLogGroup myGroup;
    private readonly string myId;
    private readonly EventField<T1> myField1;
    private readonly EventField<T2> myField2;
    private readonly EventField<T3> myField3;

    public EventId3(EventLogGroup group, string id, EventField<T1> field1, EventField<T2> field2, EventField<T3> field3)
    {
      myGroup = group;
      myId = id;
      myField1 = field1;
      myField2 = field2;
      myField3 = field3;
    }

    public void Log(T1 value1, T2 value2, T3 value3) =>
      myGroup.Log(myId, new Dictionary<string, object> { [myField1.Name] = value1, [myField2.Name] = value2, [myField3.Name] = value3 });
  }
}
