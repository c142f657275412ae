// Stand-in for the vendor platform's EventContext: the event whose value a validation rule checks.
namespace JetBrains.UsageStatistics.FUS.EventLog.Validator.Rules
{
  public class EventContext
  {
    public EventContext(string eventId) { EventId = eventId; }

    public string EventId { get; }
  }
}
