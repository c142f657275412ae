/*
 * Immutable, value-compared record holding an optional bucket count, interval filters, time-range
 * bounds as strings, a format and filters.
 */
using System.Collections.Generic;

namespace JetBrains.DotTrace.Sdk.SnapshotProcessing;

public sealed record SnapshotTimelineArgs(int? Buckets, IReadOnlyList<string> FilterIntervals, string TimeRangeStart,
  string TimeRangeEnd, string Format, SnapshotFilterParams Filters);
