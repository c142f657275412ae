// Stand-in for the vendor platform's feature-usage event without fields.
using System.Collections.Generic;

namespace JetBrains.UsageStatistics.FUS.EventLog.Events
{
  public class EventId
  {
    private readonly EventLogGroup myGroup;
    private readonly string myId;

    public EventId(EventLogGroup group, string id)
    {
      myGroup = group;
      myId = id;
    }

    public void Log() => myGroup.Log(myId, new Dictionary<string, object>());
  }
}
