/*
 * A single notable event: its type, its start and duration in nanoseconds, and a text description.
 */
namespace JetBrains.DotTrace.Sdk
{
    public interface INotableEvent
    {
        string Type { get; }
        long StartNs { get; }
        long DurationNs { get; }
        string Description { get; }
    }
}
