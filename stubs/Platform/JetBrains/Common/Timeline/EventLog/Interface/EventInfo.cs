// Stand-in for the profiling engine's EventInfo: one event of the timeline's log, its type, time
// range and property values.
using JetBrains.Common.Util.Transforms;

namespace JetBrains.Common.Timeline.EventLog.Interface
{
  public readonly struct EventInfo
  {
    public EventInfo(int eventType, ModelRange range, long[] values)
    {
      EventType = eventType;
      Range = range;
      Values = values;
    }

    public int EventType { get; }
    public ModelRange Range { get; }
    public long[] Values { get; }
  }
}
