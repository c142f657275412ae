// Stand-in for the profiler's event-log format (not here), the debugger's events: the ids of its events (its parser names them by number).
namespace JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.JetBrains_DebuggerWorker_Events.V16
{
  public enum EventId : byte
  {
    StackWalk = 0,
  }
}
