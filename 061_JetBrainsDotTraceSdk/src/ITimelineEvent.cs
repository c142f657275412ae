/*
 * A single timeline event with its type and thread, its start and duration in nanoseconds, and
 * string key-value details.
 */
using System.Collections.Generic;

namespace JetBrains.DotTrace.Sdk
{
    public interface ITimelineEvent
    {
        string EventType { get; }
        string ThreadName { get; }
        long StartNs { get; }
        long DurationNs { get; }
        IReadOnlyDictionary<string, string> Details { get; }
    }
}
