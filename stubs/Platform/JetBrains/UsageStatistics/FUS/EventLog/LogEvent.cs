// Stand-in for the vendor platform's LogEvent: an event of the feature-usage event log: when it was
// logged (Unix time in milliseconds), its group and the action with its data.

namespace JetBrains.UsageStatistics.FUS.EventLog
{
  public sealed class LogEvent
  {
    public LogEvent(long time, LogEventGroup group, LogEventAction @event)
    {
      Time = time;
      Group = group;
      Event = @event;
    }

    public long Time { get; }
    public LogEventGroup Group { get; }
    public LogEventAction Event { get; }
  }
}
