// Stand-in for the profiling engine's PropertyType: the kind of an event property's value (SMAP:
// an id in the log's string map).
namespace JetBrains.Common.Timeline.EventLog.Interface
{
  public enum PropertyType
  {
    SMAP
  }
}
