/*
 * Pairs an event type name with a count of events of that type.
 */
namespace JetBrains.DotTrace.Sdk
{
    public interface IEventSummary
    {
        string EventType { get; }
        int Count { get; }
    }
}
