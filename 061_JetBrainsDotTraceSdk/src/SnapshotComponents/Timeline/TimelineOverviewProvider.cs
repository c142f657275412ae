/*
 * Builds a summarized view of a profiling snapshot's timeline from the event log storage.
 * GetOverview is the entry point. It splits the whole recorded range into equal tick buckets, then
 * gathers five results: per-bucket CPU and GC figures, the longest GC and UI-freeze events,
 * per-thread running time, per-bucket activity for a fixed set of interval event types, and event
 * counts from root statistics. Every collector reads the same storage and converts ticks to
 * nanoseconds through the shared converter, and all reported times are offsets from the start of
 * the total range. The private result types are immutable holders that the collectors fill in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.Common.Timeline.EventLog.Interface;
using JetBrains.Common.Timeline.EventLog.Interface.Reader;
using JetBrains.Common.Timeline.EventLog.Interface.Statistics;
using JetBrains.Common.Timeline.EventLog.Interface.StatisticsCalculator;
using JetBrains.Common.Util;
using JetBrains.Common.Util.Transforms;
using JetBrains.Common.Util.Units;
using JetBrains.DotTrace.DataStructures;
using JetBrains.DotTrace.DataStructures.Other;
using JetBrains.DotTrace.DataStructures.Snapshot;
using JetBrains.DotTrace.Features.Timeline.Threads;
using JetBrains.DotTrace.Sdk.SnapshotComponents.Timeline;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.DotTrace.Sdk.SnapshotComponents.Timeline
{
  /// <summary>
  /// Snapshot component that produces the timeline overview; it can only produce data when a log
  /// storage was supplied.
  /// </summary>
  [SnapshotComponent((Instantiation)10)]
  public class TimelineOverviewProvider
  {
    /// <summary>
    /// Layer holding each thread's raw events. Bucket CPU/GC, notable events and thread summaries
    /// all read only this layer.
    /// </summary>
    private const int RawEventsLayerId = 100;
    private const int ContextSwitchEventType = 1;
    private const int GcEventType = 8;
    private const int UiFreezeEventType = 28;
    /// <summary>
    /// Statistic kinds matched by FindStatisticsIndex; event counting tries the count kind first
    /// and falls back to the sum kind.
    /// </summary>
    private const KnownStatistics CountStatistics = (KnownStatistics)1;
    private const KnownStatistics SumStatistics = (KnownStatistics)2;

    [CanBeNull]
    private readonly ILogStorage myLogStorage;
    [CanBeNull]
    private readonly IThreadNameProvider myThreadNameProvider;
    [CanBeNull]
    private readonly TickTimeConverter myTimeConverter;

    private static readonly ILogger ourLogger = Logger.GetLogger<TimelineOverviewProvider>();

    /// <summary>
    /// Interval event types turned into per-bucket heatmaps, each paired with the display name that
    /// appears in the result; types with no events are skipped.
    /// </summary>
    private static readonly (KnownEventTypes type, string name)[] ourIntervalTypes = new[]
    {
      ((KnownEventTypes)UiFreezeEventType, "UiFreeze"),
      ((KnownEventTypes)GcEventType, "BlockingGC"),
      ((KnownEventTypes)76, "HttpRequest"),
      ((KnownEventTypes)123, "Tasks"),
      ((KnownEventTypes)73, "Jitting"),
      ((KnownEventTypes)7, "FileIO"),
      ((KnownEventTypes)75, "SqlCommand"),
      ((KnownEventTypes)22, "Exception"),
      ((KnownEventTypes)95, "DebugOutput"),
      ((KnownEventTypes)9, "Contention"),
    };

    /// <summary>
    /// Event types whose totals are reported by CollectEventSummaries, named by the enum's
    /// ToString.
    /// </summary>
    private static readonly KnownEventTypes[] ourSummaryEventTypes = new[]
    {
      (KnownEventTypes)22,
      (KnownEventTypes)75,
      (KnownEventTypes)76,
      (KnownEventTypes)7,
      (KnownEventTypes)8,
      (KnownEventTypes)73,
      (KnownEventTypes)95,
      (KnownEventTypes)9,
      (KnownEventTypes)37,
      (KnownEventTypes)93,
    };

    public TimelineOverviewProvider(
      [CanBeNull] IDataContainer<ILogStorage> logStorageContainer = null,
      [CanBeNull] IThreadNameProvider threadNameProvider = null)
    {
      // Both dependencies are optional; without storage there is no converter either, and
      // GetOverview returns null.
      myLogStorage = logStorageContainer?.Data;
      myThreadNameProvider = threadNameProvider;
      myTimeConverter = myLogStorage != null ? new TickTimeConverter(myLogStorage.TicksPerSecond) : null;
    }

    [CanBeNull]
    public ITimelineOverview GetOverview(int bucketCount)
    {
      // Every collector below dereferences the storage and converter without checks, so this guard
      // must stay first.
      if (myLogStorage == null || myTimeConverter == null)
        return null;

      var totalRange = myLogStorage.Range;
      if (totalRange.Length == 0)
        return null;

      // bucketCount is used as a divisor here, so callers must pass a positive value.
      long totalDurationNs = (long)myTimeConverter.ToNanoseconds(totalRange.Length);
      // Ceiling division, so the buckets cover the whole range. Example: 1000 ticks and 3 buckets
      // gives 334-tick buckets.
      ulong bucketLengthTicks = (totalRange.Length + (ulong)bucketCount - 1) / (ulong)bucketCount;
      if (bucketLengthTicks == 0)
        bucketLengthTicks = 1;

      // The count is recomputed from the rounded length and can be smaller than requested.
      // Example: 5 ticks and 10 requested buckets gives 1-tick buckets and only 5 buckets. With
      // 1000 ticks and 334-tick buckets it stays 3, and the last bucket covers 332 ticks.
      int actualBucketCount = (int)((totalRange.Length + bucketLengthTicks - 1) / bucketLengthTicks);
      // Nominal duration of a full bucket; the last bucket may be shorter.
      long bucketDurationNs = (long)myTimeConverter.ToNanoseconds(bucketLengthTicks);

      var buckets = BuildBuckets(totalRange, bucketLengthTicks, actualBucketCount, bucketDurationNs);
      var notableEvents = CollectNotableEvents(totalRange);
      var threads = CollectThreadSummaries(totalRange);
      var intervalHeatmaps = CollectIntervalHeatmaps(totalRange, bucketLengthTicks, actualBucketCount);
      var eventSummaries = CollectEventSummaries();

      return new TimelineOverviewResult(
        totalDurationNs,
        actualBucketCount,
        bucketDurationNs,
        buckets,
        notableEvents,
        threads,
        intervalHeatmaps,
        eventSummaries);
    }

    /// <summary>
    /// Accumulates, for each bucket, ticks of context-switch (running) time and GC time across all
    /// threads' raw layers. Running ticks are then divided by the bucket length to get a usage
    /// ratio. Because every thread's share is added to the same bucket, the ratio can exceed 1 when
    /// threads run concurrently.
    /// </summary>
    private IReadOnlyList<ITimelineBucket> BuildBuckets(
      ModelRange totalRange, ulong bucketLengthTicks, int bucketCount, long bucketDurationNs)
    {
      var cpuUsage = new double[bucketCount];
      var gcPauseTicks = new double[bucketCount];

      foreach (var thread in myLogStorage.Threads)
      {
        var log = myLogStorage.GetLog(thread, RawEventsLayerId);
        if (log == null)
          continue;

        var layerDescriptor = log.LayerDescriptor;
        // Index into chunk statistic values for the summed context-switch and GC statistics, or -1
        // when the layer does not define them.
        int contextSwitchStatIndex = FindStatisticsIndex(layerDescriptor, ContextSwitchEventType, SumStatistics);
        int gcEventTypeId = GcEventType;
        int gcStatIndex = FindStatisticsIndex(layerDescriptor, gcEventTypeId, SumStatistics);

        for (int b = 0; b < bucketCount; b++)
        {
          ulong bStart = totalRange.Left + (ulong)b * bucketLengthTicks;
          ulong bEnd = Math.Min(bStart + bucketLengthTicks, totalRange.Right);
          // Guard for a bucket starting at or past the range end; nothing after it could
          // contribute.
          if (bStart >= totalRange.Right)
            break;

          var bucketRange = ModelRange.FromBorders(bStart, bEnd);

          // The explorer returns either single events or aggregated chunks overlapping the bucket.
          // Anything only partly inside the bucket is counted only for its overlapping part.
          foreach (var item in log.TreeExplorer.GetCoveringChunks(bucketRange))
          {
            var intersect = item.Range.Intersect(bucketRange);
            if (intersect == null)
              continue;

            // Share of the item lying inside the bucket. Aggregated chunk values are prorated by
            // it, assuming an even spread: a 200-tick chunk with 50 ticks inside contributes a
            // quarter of its sum.
            double portion = (double)intersect.Value.Length / item.Range.Length;

            if (item.IsEvent)
            {
              var ev = item.AsEvent();
              // Raw events contribute their overlapping tick length directly, not a prorated
              // statistic.
              if (ev.EventType == ContextSwitchEventType)
                cpuUsage[b] += intersect.Value.Length;
              else if (ev.EventType == gcEventTypeId)
                gcPauseTicks[b] += intersect.Value.Length;
            }
            else
            {
              var chunkInfo = item.AsChunkInfo();
              // The bounds check covers chunks whose value array is shorter than the descriptor's
              // statistic index.
              if (contextSwitchStatIndex >= 0 && contextSwitchStatIndex < chunkInfo.Values.Length)
                cpuUsage[b] += chunkInfo.Values[contextSwitchStatIndex] * portion;
              if (gcStatIndex >= 0 && gcStatIndex < chunkInfo.Values.Length)
                gcPauseTicks[b] += chunkInfo.Values[gcStatIndex] * portion;
            }
          }
        }
      }

      var result = new ITimelineBucket[bucketCount];
      for (int b = 0; b < bucketCount; b++)
      {
        long startNs = (long)myTimeConverter.ToNanoseconds((ulong)b * bucketLengthTicks);
        // End time is clamped to the total duration so the last bucket does not run past the
        // recording.
        long endNs = Math.Min((long)myTimeConverter.ToNanoseconds((ulong)(b + 1) * bucketLengthTicks),
          (long)myTimeConverter.ToNanoseconds(totalRange.Length));
        // Actual tick length of this bucket; it is shorter only for the last one, and it is the
        // denominator for the CPU ratio.
        ulong bucketLength = Math.Min(bucketLengthTicks, totalRange.Length - (ulong)b * bucketLengthTicks);
        double cpu = bucketLength > 0 ? cpuUsage[b] / bucketLength : 0;
        long gcNs = (long)myTimeConverter.ToNanoseconds(gcPauseTicks[b]);

        result[b] = new TimelineBucketResult(b, startNs, endNs, cpu, gcNs);
      }

      return result;
    }

    /// <summary>
    /// Lists blocking GC events of at least 10 ms and UI freezes of at least 100 ms from every
    /// thread's raw layer. Only the 50 longest are kept, and those are returned in start-time
    /// order.
    /// </summary>
    private IReadOnlyList<INotableEvent> CollectNotableEvents(ModelRange totalRange)
    {
      var notable = new List<INotableEvent>();

      foreach (var thread in myLogStorage.Threads)
      {
        var log = myLogStorage.GetLog(thread, RawEventsLayerId);
        if (log == null)
          continue;

        // Each event-type scan is wrapped separately, so a failure while reading GC events is
        // logged and UI freezes are still collected.
        try
        {
          foreach (var ev in log.TreeExplorer.GetEventsOfType(totalRange, GcEventType))
          {
            long durNs = (long)myTimeConverter.ToNanoseconds(ev.Range.Length);
            if (durNs >= 10_000_000)
            {
              long startNs = (long)myTimeConverter.ToNanoseconds(ev.Range.Left - totalRange.Left);
              // The description uses whole milliseconds by integer division: 15,700,000 ns shows
              // as "15ms".
              notable.Add(new NotableEventResult("GC", startNs, durNs, $"Blocking GC {durNs / 1_000_000}ms"));
            }
          }
        }
        catch (Exception ex)
        {
          ILoggerEx.LogException(ourLogger, ex);
        }

        try
        {
          foreach (var ev in log.TreeExplorer.GetEventsOfType(totalRange, UiFreezeEventType))
          {
            long durNs = (long)myTimeConverter.ToNanoseconds(ev.Range.Length);
            if (durNs >= 100_000_000)
            {
              long startNs = (long)myTimeConverter.ToNanoseconds(ev.Range.Left - totalRange.Left);
              notable.Add(new NotableEventResult("UIFreeze", startNs, durNs, $"UI Freeze {durNs / 1_000_000}ms"));
            }
          }
        }
        catch (Exception ex)
        {
          ILoggerEx.LogException(ourLogger, ex);
        }
      }

      // Trimming by duration first keeps the longest events; the second sort restores
      // chronological order for display.
      return notable.OrderByDescending(e => e.DurationNs).Take(50).OrderBy(e => e.StartNs).ToList();
    }

    /// <summary>
    /// One entry per thread that has a raw layer. Running time is the root-level summed
    /// context-switch statistic, or 0 when it is absent. First and last activity are the thread
    /// log's range borders relative to the recording start. Entries are sorted busiest first.
    /// </summary>
    private IReadOnlyList<IThreadSummary> CollectThreadSummaries(ModelRange totalRange)
    {
      var result = new List<IThreadSummary>();

      foreach (var thread in myLogStorage.Threads)
      {
        var log = myLogStorage.GetLog(thread, RawEventsLayerId);
        if (log == null)
          continue;

        int contextSwitchStatIndex = FindStatisticsIndex(log.LayerDescriptor, ContextSwitchEventType, SumStatistics);
        var rootStats = log.RootStatistics;
        double runningTime = 0;
        if (contextSwitchStatIndex >= 0 && contextSwitchStatIndex < rootStats.Values.Length)
          runningTime = rootStats.Values[contextSwitchStatIndex];

        long runningTimeNs = (long)myTimeConverter.ToNanoseconds(runningTime);

        var threadRange = log.TreeExplorer.Range;
        long firstNs = (long)myTimeConverter.ToNanoseconds(threadRange.Left - totalRange.Left);
        long lastNs = (long)myTimeConverter.ToNanoseconds(threadRange.Right - totalRange.Left);

        // Name resolution falls back through the name provider, then the storage's thread object,
        // then the numeric id.
        string name = GetThreadName(thread);

        result.Add(new ThreadSummaryResult(name, runningTimeNs, firstNs, lastNs));
      }

      return result.OrderByDescending(t => t.RunningTimeNs).ToList();
    }

    /// <summary>
    /// For each interval type present in the storage, scans every thread plus the global thread in
    /// every layer carrying that type. It counts the events, sums their durations, and spreads each
    /// event's ticks over the buckets it overlaps. A type whose scan finds no event in the range
    /// produces no heatmap, even though the storage reports events for it.
    /// </summary>
    private IReadOnlyList<IIntervalHeatmap> CollectIntervalHeatmaps(
      ModelRange totalRange, ulong bucketLengthTicks, int bucketCount)
    {
      var result = new List<IIntervalHeatmap>();

      foreach (var (eventType, name) in ourIntervalTypes)
      {
        int typeId = (int)eventType;
        if (!myLogStorage.HasEvents(eventType))
          continue;

        var bucketActivity = new double[bucketCount];
        double totalDurationTicks = 0;
        int count = 0;
        // The global thread is added when missing so that events not tied to a thread are
        // included.
        var eventThreads = new List<ThreadId>(myLogStorage.Threads);
        if (!eventThreads.Contains(ThreadId.Global))
          eventThreads.Add(ThreadId.Global);

        foreach (var thread in eventThreads)
        {
          foreach (int layerId in myLogStorage.GetLayerIds(typeId))
          {
            var log = myLogStorage.GetLog(thread, layerId);
            if (log == null)
              continue;

            try
            {
              foreach (var ev in log.TreeExplorer.GetEventsOfType(totalRange, typeId))
              {
                count++;
                ulong evDur = ev.Range.Length;
                totalDurationTicks += evDur;
                ulong evStart = ev.Range.Left;

                // An instantaneous event has no length to spread, so it adds one to the activity
                // of the bucket containing its start.
                if (evDur == 0)
                {
                  int bIdx = (int)((evStart - totalRange.Left) / bucketLengthTicks);
                  if (bIdx >= bucketCount)
                    bIdx = bucketCount - 1;
                  if (bIdx < 0)
                    bIdx = 0;
                  bucketActivity[bIdx]++;
                  continue;
                }

                ulong evEnd = evStart + evDur;
                int startBucket = (int)((evStart - totalRange.Left) / bucketLengthTicks);
                // Using the last tick (end minus one) keeps an event that ends exactly on a border
                // out of the next bucket. Example: with 100-tick buckets, an event at offset 200
                // lasting 100 ticks ends at 300 and stays in bucket 2.
                int endBucket = (int)((evEnd - 1 - totalRange.Left) / bucketLengthTicks);
                // Indexes are clamped into the valid bucket range for events reaching past the
                // recording end.
                if (startBucket >= bucketCount) startBucket = bucketCount - 1;
                if (endBucket >= bucketCount) endBucket = bucketCount - 1;
                if (startBucket < 0) startBucket = 0;
                if (endBucket < 0) endBucket = 0;

                // Each overlapped bucket gets only its overlap. Example: with 100-tick buckets, an
                // event from offset 250 to 350 adds 50 ticks to bucket 2 and 50 to bucket 3.
                for (int bi = startBucket; bi <= endBucket; bi++)
                {
                  ulong bStart = totalRange.Left + (ulong)bi * bucketLengthTicks;
                  ulong bEnd = Math.Min(bStart + bucketLengthTicks, totalRange.Right);
                  ulong overlapStart = Math.Max(evStart, bStart);
                  ulong overlapEnd = Math.Min(evEnd, bEnd);
                  if (overlapEnd > overlapStart)
                    bucketActivity[bi] += (double)(overlapEnd - overlapStart);
                }
              }
            }
            catch (Exception ex)
            {
              ILoggerEx.LogException(ourLogger, ex);
            }
          }
        }

        if (count == 0)
          continue;

        var bucketActivityNs = new long[bucketCount];
        for (int bi = 0; bi < bucketCount; bi++)
        {
          bucketActivityNs[bi] = (long)myTimeConverter.ToNanoseconds(bucketActivity[bi]);
        }

        long totalDurationNs = (long)myTimeConverter.ToNanoseconds(totalDurationTicks);

        result.Add(new IntervalHeatmapResult(name, totalDurationNs, count, bucketActivityNs));
      }

      return result;
    }

    /// <summary>
    /// Reports a count for each summary event type present in the storage, omitting types whose
    /// count comes out as zero.
    /// </summary>
    private IReadOnlyList<IEventSummary> CollectEventSummaries()
    {
      var result = new List<IEventSummary>();

      foreach (var eventType in ourSummaryEventTypes)
      {
        if (!myLogStorage.HasEvents(eventType))
          continue;

        int count = CountEventsFromRootStatistics(eventType);
        if (count > 0)
          result.Add(new EventSummaryResult(eventType.ToString(), count));
      }

      return result;
    }

    /// <summary>
    /// Totals one event type's root-level statistic over every layer that carries it and every
    /// thread including the global one. It prefers the count statistic and falls back to the sum
    /// statistic. Logs that define neither are skipped, and the values are truncated to int before
    /// adding.
    /// </summary>
    private int CountEventsFromRootStatistics(KnownEventTypes eventType)
    {
      int count = 0;
      int typeId = (int)eventType;

      foreach (int layerId in myLogStorage.GetLayerIds(typeId))
      {
        var threads = new List<ThreadId>(myLogStorage.Threads);
        if (!threads.Contains(ThreadId.Global))
          threads.Add(ThreadId.Global);

        foreach (var thread in threads)
        {
          var log = myLogStorage.GetLog(thread, layerId);
          if (log == null)
            continue;

          var lt = log.LayerDescriptor;
          int statIndex = FindStatisticsIndex(lt, typeId, CountStatistics);
          if (statIndex < 0)
            statIndex = FindStatisticsIndex(lt, typeId, SumStatistics);
          if (statIndex < 0)
            continue;

          var rootStats = log.RootStatistics;
          if (statIndex < rootStats.Values.Length)
            count += (int)rootStats.Values[statIndex];
        }
      }

      return count;
    }

    private string GetThreadName(ThreadId thread)
    {
      // With a name provider, an empty name becomes "Thread" followed by the provider's id.
      if (myThreadNameProvider != null)
      {
        var info = myThreadNameProvider[thread];
        if (!string.IsNullOrEmpty(info.Name))
          return info.Name;
        return $"Thread {info.Id}";
      }

      var logThread = myLogStorage.GetThread(thread);
      // Without a provider, the storage's thread object text is used, and when that is null the
      // raw id cast to an unsigned number.
      return logThread?.ToString() ?? $"Thread {(uint)thread}";
    }

    /// <summary>
    /// Linear search of the layer's statistic descriptors for a matching event type and kind. It
    /// returns the descriptor's index into statistic value arrays, or -1 when there is no match or
    /// no statistics list. Callers still bounds-check the index against each value array.
    /// </summary>
    private static int FindStatisticsIndex(ILayerDescriptor layer, int eventType, KnownStatistics kind)
    {
      if (layer.Statistics == null)
        return -1;

      foreach (var stats in layer.Statistics)
      {
        if (stats.EventType == eventType && stats.ID == kind)
          return stats.Index;
      }
      return -1;
    }

    /// <summary>
    /// Per-bucket result: times are offsets from recording start, and CpuUsage is running ticks
    /// divided by bucket ticks.
    /// </summary>
    private readonly struct TimelineBucketResult : ITimelineBucket
    {
      public TimelineBucketResult(int index, long startNs, long endNs, double cpuUsage, long gcPauseNs)
      {
        Index = index;
        StartNs = startNs;
        EndNs = endNs;
        CpuUsage = cpuUsage;
        GcPauseNs = gcPauseNs;
      }

      public int Index { get; }
      public long StartNs { get; }
      public long EndNs { get; }
      public double CpuUsage { get; }
      public long GcPauseNs { get; }
    }

    /// <summary>
    /// Aggregate returned by GetOverview; BucketCount is the recomputed count, which can be smaller
    /// than the one requested.
    /// </summary>
    private sealed class TimelineOverviewResult : ITimelineOverview
    {
      public TimelineOverviewResult(
        long totalDurationNs,
        int bucketCount,
        long bucketDurationNs,
        IReadOnlyList<ITimelineBucket> buckets,
        IReadOnlyList<INotableEvent> notableEvents,
        IReadOnlyList<IThreadSummary> threads,
        IReadOnlyList<IIntervalHeatmap> intervalHeatmaps,
        IReadOnlyList<IEventSummary> eventSummaries)
      {
        TotalDurationNs = totalDurationNs;
        BucketCount = bucketCount;
        BucketDurationNs = bucketDurationNs;
        Buckets = buckets;
        NotableEvents = notableEvents;
        Threads = threads;
        IntervalHeatmaps = intervalHeatmaps;
        EventSummaries = eventSummaries;
      }

      public long TotalDurationNs { get; }
      public int BucketCount { get; }
      public long BucketDurationNs { get; }
      public IReadOnlyList<ITimelineBucket> Buckets { get; }
      public IReadOnlyList<INotableEvent> NotableEvents { get; }
      public IReadOnlyList<IThreadSummary> Threads { get; }
      public IReadOnlyList<IIntervalHeatmap> IntervalHeatmaps { get; }
      public IReadOnlyList<IEventSummary> EventSummaries { get; }
    }

    /// <summary>
    /// A GC or UI-freeze entry with its start offset, duration and a formatted millisecond
    /// description.
    /// </summary>
    private sealed class NotableEventResult : INotableEvent
    {
      public NotableEventResult(string type, long startNs, long durationNs, string description)
      {
        Type = type;
        StartNs = startNs;
        DurationNs = durationNs;
        Description = description;
      }

      public string Type { get; }
      public long StartNs { get; }
      public long DurationNs { get; }
      public string Description { get; }
    }

    /// <summary>
    /// Per-thread running time plus first and last activity offsets, all in nanoseconds from
    /// recording start.
    /// </summary>
    private sealed class ThreadSummaryResult : IThreadSummary
    {
      public ThreadSummaryResult(string name, long runningTimeNs, long firstActivityNs, long lastActivityNs)
      {
        Name = name;
        RunningTimeNs = runningTimeNs;
        FirstActivityNs = firstActivityNs;
        LastActivityNs = lastActivityNs;
      }

      public string Name { get; }
      public long RunningTimeNs { get; }
      public long FirstActivityNs { get; }
      public long LastActivityNs { get; }
    }

    /// <summary>
    /// Totals and per-bucket activity for one interval type. For instantaneous events the activity
    /// holds the converted per-event increments rather than durations. The array is exposed through
    /// a read-only list interface.
    /// </summary>
    private sealed class IntervalHeatmapResult : IIntervalHeatmap
    {
      public IntervalHeatmapResult(string intervalType, long totalDurationNs, int count, long[] bucketActivityNs)
      {
        IntervalType = intervalType;
        TotalDurationNs = totalDurationNs;
        Count = count;
        BucketActivityNs = bucketActivityNs;
      }

      public string IntervalType { get; }
      public long TotalDurationNs { get; }
      public int Count { get; }
      public IReadOnlyList<long> BucketActivityNs { get; }
    }

    /// <summary>
    /// Event type name and its count taken from root statistics.
    /// </summary>
    private readonly struct EventSummaryResult : IEventSummary
    {
      public EventSummaryResult(string eventType, int count)
      {
        EventType = eventType;
        Count = count;
      }

      public string EventType { get; }
      public int Count { get; }
    }
  }
}
