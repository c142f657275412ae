/*
 * Builds the main timeline report from an overview. The sections come in a fixed order: duration
 * and bucket header, a per-bucket CPU/GC HEATMAP, optional INTERVAL_HEATMAP histograms,
 * NOTABLE_EVENTS, a capped THREADS list and EVENT_SUMMARY. Each optional section is skipped when
 * its source is empty. Threads go through AggregateThreads, which merges same-named threads and
 * sorts them by running time. Rows under 10 ms are then dropped, and the list is capped at
 * MaxThreads.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace JetBrains.DotTrace.Sdk.SnapshotProcessing.Formatters
{
    public static class CompactTimelineFormatter
    {
        /// <summary>
        /// Upper bound on printed thread rows; rows dropped by the 10 ms filter do not count toward
        /// it.
        /// </summary>
        private const int MaxThreads = 20;

        /// <summary>
        /// A non-null intervalHeatmaps replaces overview.IntervalHeatmaps entirely, even when it is
        /// empty, in which case no interval sections print.
        /// </summary>
        public static string Format(ITimelineOverview overview,
            IReadOnlyList<IIntervalHeatmap> intervalHeatmaps = null)
        {
            var sb = new StringBuilder();

            double durMs = overview.TotalDurationNs / 1_000_000.0;
            double bucketMs = overview.BucketDurationNs / 1_000_000.0;

            sb.AppendLine("TIMELINE");
            sb.AppendLine($"DURATION {durMs:F0}ms ({TimeSpan.FromMilliseconds(durMs):hh\\:mm\\:ss\\.fff})");
            sb.AppendLine($"BUCKETS {overview.BucketCount} x {bucketMs:F0}ms");
            sb.AppendLine();

            // HEATMAP:
            // Each row shows the CPU usage and GC pause time for one time slice.
            // The <<< marker flags rows where cpu >= 70%.
            sb.AppendLine("HEATMAP");
            sb.AppendLine("#Format: <index> <start_ms>-<end_ms> cpu:<pct>% gc:<ms>ms");

            foreach (var bucket in overview.Buckets)
            {
                // Empty or inverted buckets are skipped, so the printed indices can have gaps.
                if (bucket.StartNs >= bucket.EndNs)
                    continue;

                double startMs = bucket.StartNs / 1_000_000.0;
                double endMs = bucket.EndNs / 1_000_000.0;
                // CpuUsage is scaled as a 0–1 fraction: 0.72 gives 72 and the <<< marker, while
                // 0.68 gives 68 without it.
                int cpuPct = (int)Math.Round(bucket.CpuUsage * 100);
                double gcMs = bucket.GcPauseNs / 1_000_000.0;

                string heavy = cpuPct >= 70 ? "  <<<" : "";
                // GC pauses under 1 ms print as 0ms; without this check F0 would round 0.6 ms up
                // to "1ms".
                string gcStr = gcMs >= 1.0 ? $"{gcMs:F0}ms" : "0ms";

                sb.AppendLine(string.Format(CultureInfo.InvariantCulture,
                    "{0,2} {1,8:F0}-{2,-8:F0} cpu:{3}%  gc:{4}{5}",
                    bucket.Index, startMs, endMs, cpuPct, gcStr, heavy));
            }

            // INTERVAL_HEATMAP sections
            // Each section shows the total duration across all intervals of that type,
            // the number of intervals, and a per-bucket activity histogram.
            IReadOnlyList<IIntervalHeatmap> heatmapsToShow = intervalHeatmaps ?? overview.IntervalHeatmaps;
            if (heatmapsToShow != null && heatmapsToShow.Count > 0)
            {
                foreach (var ih in heatmapsToShow)
                {
                    sb.AppendLine();
                    double totalDurMs = ih.TotalDurationNs / 1_000_000.0;

                    // INTERVAL_HEATMAP <type>  total:<N>ms  count:<N>
                    sb.AppendLine($"INTERVAL_HEATMAP {ih.IntervalType}  total:{totalDurMs:F0}ms  count:{ih.Count}");

                    // FORMAT:
                    sb.AppendLine("#Format: <index> <activity_ms>ms [<bar>]");
                    // The busiest bucket sets the bar scale; an empty list gives 0 and prints no
                    // rows.
                    long maxBucketActivity = ih.BucketActivityNs.Count > 0
                        ? ih.BucketActivityNs.Max()
                        : 0;

                    for (int i = 0; i < ih.BucketActivityNs.Count; i++)
                    {
                        long activityNs = ih.BucketActivityNs[i];
                        // Idle buckets are omitted; the index column still shows each bucket's
                        // position in the list.
                        if (activityNs == 0)
                            continue;

                        double actMs = activityNs / 1_000_000.0;
                        // Bars are scaled to 20 chars against the busiest bucket using integer
                        // division, with a minimum of one #. Example: with a max of 8 ms, a 3 ms
                        // bucket gives 3*20/8 = 7, and a 0.2 ms bucket gives 0, which is raised to
                        // 1.
                        int barLen = maxBucketActivity > 0 ? (int)(activityNs * 20 / maxBucketActivity) : 0;
                        if (barLen < 1)
                            barLen = 1;
                        string bar = new string('#', barLen);
                        sb.AppendLine(string.Format(CultureInfo.InvariantCulture,
                            "{0,2} {1,8:F1}ms  {2}", i, actMs, bar));
                    }
                }
            }

            if (overview.NotableEvents.Count > 0)
            {
                sb.AppendLine();
                sb.AppendLine("NOTABLE_EVENTS");

                // FORMAT:
                sb.AppendLine("#Format: <type> <start_ms> <duration_ms> <description>");

                foreach (var evt in overview.NotableEvents)
                {
                    double startMs = evt.StartNs / 1_000_000.0;
                    double eventDurMs = evt.DurationNs / 1_000_000.0;

                    sb.AppendLine($"{evt.Type} {startMs:F0} {eventDurMs:F0} {evt.Description}");
                }
            }

            if (overview.Threads.Count > 0)
            {
                sb.AppendLine();
                sb.AppendLine("THREADS");

                // FORMAT:
                sb.AppendLine(
                    $"#Format: <name> [x<count>] running:<ms>ms active:<start_ms>-<end_ms>ms");

                var aggregated = AggregateThreads(overview.Threads);
                int written = 0;
                foreach (var t in aggregated)
                {
                    // The cap is checked before the 10 ms filter, so at most MaxThreads rows that
                    // pass the filter are printed. Rows are sorted by running time, descending, so
                    // once one falls under 10 ms, all later rows do too.
                    if (written >= MaxThreads)
                        break;

                    double runningMs = t.RunningTimeNs / 1_000_000.0;
                    if (runningMs < 10)
                        continue;

                    double startMs = t.FirstActivityNs / 1_000_000.0;
                    double endMs = t.LastActivityNs / 1_000_000.0;
                    string countSuffix = t.Count > 1 ? $" x{t.Count}" : string.Empty;

                    sb.AppendLine(string.Format(CultureInfo.InvariantCulture,
                        "{0}{1}  running:{2:F0}ms  active:{3:F0}-{4:F0}ms",
                        t.Name, countSuffix, runningMs, startMs, endMs));
                    written++;
                }
            }

            // EventSummaries may be null, in which case this section is not printed.
            if (overview.EventSummaries != null && overview.EventSummaries.Count > 0)
            {
                sb.AppendLine();
                sb.AppendLine("EVENT_SUMMARY");

                // FORMAT:
                sb.AppendLine("#Format: <type> count:<n>");

                foreach (var es in overview.EventSummaries)
                    sb.AppendLine($@"{es.EventType}  count:{es.Count}");
            }

            // TrimEnd removes the newline left after the last section.
            return sb.ToString().TrimEnd();
        }

        private sealed class AggregatedThread
        {
            public string Name;
            public long RunningTimeNs;
            public long FirstActivityNs;
            public long LastActivityNs;
            public int Count;
        }

        /// <summary>
        /// Same grouping as in CompactThreadsFormatter. Threads are merged by exact name, running
        /// time is summed, the earliest first and latest last activity are kept, and the result is
        /// sorted by summed running time, descending.
        /// </summary>
        private static List<AggregatedThread> AggregateThreads(IReadOnlyList<IThreadSummary> threads)
        {
            var dict = new Dictionary<string, AggregatedThread>();
            foreach (var t in threads)
            {
                if (dict.TryGetValue(t.Name, out var existing))
                {
                    existing.RunningTimeNs += t.RunningTimeNs;
                    existing.FirstActivityNs = Math.Min(existing.FirstActivityNs, t.FirstActivityNs);
                    existing.LastActivityNs = Math.Max(existing.LastActivityNs, t.LastActivityNs);
                    existing.Count++;
                }
                else
                {
                    dict[t.Name] = new AggregatedThread
                    {
                        Name = t.Name,
                        RunningTimeNs = t.RunningTimeNs,
                        FirstActivityNs = t.FirstActivityNs,
                        LastActivityNs = t.LastActivityNs,
                        Count = 1,
                    };
                }
            }

            return dict.Values.OrderByDescending(t => t.RunningTimeNs).ToList();
        }
    }
}
