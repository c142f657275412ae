// Stand-in for the profiling engine's StringId: the id of a string in the event log's string map.
namespace JetBrains.Common.Timeline.EventLog.Interface
{
  public readonly record struct StringId(int Table, long Index);
}
