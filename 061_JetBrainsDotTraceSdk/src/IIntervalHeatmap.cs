/*
 * Describes one interval type by its total duration and count, plus activity time per bucket in
 * nanoseconds.
 */
using System.Collections.Generic;

namespace JetBrains.DotTrace.Sdk
{
    public interface IIntervalHeatmap
    {
        string IntervalType { get; }
        long TotalDurationNs { get; }
        int Count { get; }
        IReadOnlyList<long> BucketActivityNs { get; }
    }
}
