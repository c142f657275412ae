// Stand-in for the vendor platform's EventTypeUId: the identity of a kind of the timeline's events.
namespace JetBrains.Common.Timeline.EventLog.Interface
{
  public sealed class EventTypeUId
  {
    public EventTypeUId(int eventId) { EventId = eventId; }
    public int EventId { get; }
  }
}
