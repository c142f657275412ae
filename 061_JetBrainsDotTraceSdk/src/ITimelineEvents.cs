/*
 * A timeline event query result: a total count, the listed events and their groupings.
 */
using System.Collections.Generic;

namespace JetBrains.DotTrace.Sdk
{
    public interface ITimelineEvents
    {
        int TotalCount { get; }
        IReadOnlyList<ITimelineEvent> Events { get; }
        IReadOnlyList<ITimelineEventGroup> Groups { get; }
    }
}
