/*
 * Summarizes a whole timeline: the total duration divided into BucketCount buckets that share one
 * bucket duration, together with notable events, per-thread summaries, interval heatmaps and event
 * counts per type.
 */
using System.Collections.Generic;

namespace JetBrains.DotTrace.Sdk
{
    public interface ITimelineOverview
    {
        long TotalDurationNs { get; }
        int BucketCount { get; }
        long BucketDurationNs { get; }
        IReadOnlyList<ITimelineBucket> Buckets { get; }
        IReadOnlyList<INotableEvent> NotableEvents { get; }
        IReadOnlyList<IThreadSummary> Threads { get; }
        IReadOnlyList<IIntervalHeatmap> IntervalHeatmaps { get; }
        IReadOnlyList<IEventSummary> EventSummaries { get; }
    }
}
