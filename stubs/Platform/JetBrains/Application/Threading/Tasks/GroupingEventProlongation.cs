// Stand-in for the vendor platform's GroupingEventProlongation: whether a grouping event's span
// starts again at each incoming event (ToLast) or runs from the first one.
namespace JetBrains.Application.Threading.Tasks
{
  public enum GroupingEventProlongation
  {
    None,
    ToLast,
    /// <summary>Each incoming event starts the span again (as ToLast).</summary>
    EachEvent = ToLast,
    /// <summary>The span runs from the first incoming event.</summary>
    Event = None,
    /// <summary>Requests during the span wait for its end (as the span from the first event).</summary>
    PostponeRequests = None,
    ProlongAfterEachEvent = ToLast
  }
}
