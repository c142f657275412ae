/*
 * Renders a timeline-events query result as compact line-oriented text. It writes a header with
 * the total and shown counts, then an optional GROUPS section and an optional EVENT_LIST section,
 * each preceded by a #Format line describing its columns. Nanosecond times are divided by one
 * million and printed as whole milliseconds with invariant culture. Long group samples and detail
 * values are shortened by Truncate.
 */
using System;
using System.Globalization;
using System.Text;

namespace JetBrains.DotTrace.Sdk.SnapshotProcessing.Formatters
{
    public static class CompactEventsFormatter
    {
        public static string Format(ITimelineEvents result)
        {
            var sb = new StringBuilder();

            sb.AppendLine($"EVENTS ({result.TotalCount} total, showing {result.Events.Count})");

            // A section is written only when it has entries, so an empty result yields just the
            // header line.
            if (result.Groups.Count > 0)
            {
                sb.AppendLine();
                sb.AppendLine("GROUPS");

                // FORMAT:
                sb.AppendLine("#Format: <key> count:<n> [sample:<detail>]");

                foreach (var group in result.Groups)
                {
                    string sample = !string.IsNullOrEmpty(group.SampleDetail)
                        ? "  sample:" + Truncate(group.SampleDetail, 80)
                        : "";
                    sb.AppendLine($"  {group.Key}  count:{group.Count}{sample}");
                }
            }

            if (result.Events.Count > 0)
            {
                sb.AppendLine();
                sb.AppendLine("EVENT_LIST");

                // FORMAT:
                sb.AppendLine("#Format: <type> <start_ms> <duration_ms> <thread> <details...>");

                foreach (var evt in result.Events)
                {
                    // Example: StartNs 1,234,567,890 gives 1234.56789 ms, which F0 prints as
                    // 1235ms.
                    double startMs = evt.StartNs / 1_000_000.0;
                    double durationMs = evt.DurationNs / 1_000_000.0;
                    string details = FormatDetails(evt);

                    sb.AppendLine(string.Format(CultureInfo.InvariantCulture,
                        "  {0}  {1:F0}ms  {2:F0}ms  \"{3}\"  {4}",
                        evt.EventType, startMs, durationMs, evt.ThreadName, details));
                }
            }

            // TrimEnd drops the trailing newline left by the last AppendLine.
            return sb.ToString().TrimEnd();
        }

        /// <summary>
        /// Joins the details as key:value pairs separated by two spaces, with each value cut to 100
        /// chars; an event with no details gives an empty string.
        /// </summary>
        private static string FormatDetails(ITimelineEvent evt)
        {
            var sb = new StringBuilder();
            foreach (var pair in evt.Details)
            {
                if (sb.Length > 0)
                    sb.Append("  ");
                sb.Append(pair.Key).Append(':').Append(Truncate(pair.Value, 100));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Returns s unchanged when it is null or within maxLen. Otherwise it keeps maxLen chars,
        /// or one fewer when the last kept char is a high surrogate, and appends "...", so the
        /// result can be up to maxLen+3 chars long.
        /// </summary>
        private static string Truncate(string s, int maxLen)
        {
            if (s == null || s.Length <= maxLen)
                return s;
            // Don't split a surrogate pair across the cut.
            int cut = maxLen;
            if (char.IsHighSurrogate(s[cut - 1]))
                cut--;
            return s.Substring(0, cut) + "...";
        }
    }
}
