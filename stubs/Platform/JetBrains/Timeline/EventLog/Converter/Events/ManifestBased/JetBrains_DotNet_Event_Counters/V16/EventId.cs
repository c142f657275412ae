// Stand-in for the profiler's event-log format (not here), the event counters: the ids of its events (its parser names them by number).
namespace JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.JetBrains_DotNet_Event_Counters.V16
{
  public enum EventId : byte
  {
    StackWalk = 0,
  }
}
