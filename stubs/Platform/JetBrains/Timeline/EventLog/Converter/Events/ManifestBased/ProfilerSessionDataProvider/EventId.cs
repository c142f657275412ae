// Stand-in for the profiler's event-log format (not here), the collector's session events: the ids of its events. Names that carry a number stand for the event of that id
// (two versions of the converter name some ids differently).
namespace JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.ProfilerSessionDataProvider
{
  public enum EventId : byte
  {
    StackWalk = 0,
    SessionStart = 1,
    SessionInterrupted = 2,
    SessionStop = 3,
    MainThread = 4,
    ThreadName = 5,
    ThreadRoot = 6,
    LogReport = 7,
    LostEventsBegin = 8,
    LostEventsEnd = 9,
    ProviderInUse = 10,
    SessionStart_5V1 = 11,
    SessionStop_6V1 = 12,
    SessionInterrupted_6V1 = 13,
    LogReport_6V1 = 14,
  }
}
