/*
 * Renders a per-thread summary of a timeline. It writes header lines with the thread count and the
 * total duration, then one line per distinct thread name. AggregateThreads first merges threads
 * that share a name, summing running time and widening the active range, and orders the merged
 * rows by running time, descending. Format then converts nanoseconds to milliseconds and prints
 * each row with its share of the total duration.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace JetBrains.DotTrace.Sdk.SnapshotProcessing.Formatters
{
    public static class CompactThreadsFormatter
    {
        public static string Format(ITimelineOverview overview)
        {
            var sb = new StringBuilder();

            double totalMs = overview.TotalDurationNs / 1_000_000.0;

            // This counts raw threads before same-named ones are merged, so it can exceed the
            // number of rows printed below.
            sb.AppendLine($"THREADS ({overview.Threads.Count} total)");
            sb.AppendLine($"DURATION {totalMs:F0}ms ({TimeSpan.FromMilliseconds(totalMs):hh\\:mm\\:ss\\.fff})");
            sb.AppendLine();

            // FORMAT:
            sb.AppendLine(
                $"#Format: <name> [x<count>] running:<ms>ms (<pct>%) active:<start_ms>-<end_ms>ms");

            var aggregated = AggregateThreads(overview.Threads);

            foreach (var t in aggregated)
            {
                double runningMs = t.RunningTimeNs / 1_000_000.0;
                double startMs = t.FirstActivityNs / 1_000_000.0;
                double endMs = t.LastActivityNs / 1_000_000.0;
                string countSuffix = t.Count > 1 ? $" x{t.Count}" : string.Empty;
                // Example: 250 ms running in a 1000 ms trace prints 25.0%; a zero total duration
                // prints 0 instead of dividing by zero. Merged rows sum running time, so three
                // same-named threads each running 500 ms in 1000 ms print 150.0%.
                double pct = totalMs > 0 ? (runningMs / totalMs) * 100.0 : 0;

                sb.AppendLine(string.Format(CultureInfo.InvariantCulture,
                    "{0}{1}  running:{2:F0}ms ({3:F1}%)  active:{4:F0}-{5:F0}ms",
                    t.Name, countSuffix, runningMs, pct, startMs, endMs));
            }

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
        /// Groups threads by exact, case-sensitive Name. Each group starts from its first thread
        /// and counts its members. Example: two "Worker" threads, active 10–50 ms and 30–90 ms with
        /// 20 and 40 ms running, become one row "Worker x2" with 60 ms running, active 10–90 ms.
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
