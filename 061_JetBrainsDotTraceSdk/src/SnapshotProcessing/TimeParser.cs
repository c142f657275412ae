using System;
using System.Globalization;
using JetBrains.Annotations;

namespace JetBrains.DotTrace.Sdk.SnapshotProcessing
{
    /// <summary>
    /// Parses user-provided time strings (with optional unit suffixes) into nanoseconds.
    /// Supported suffixes: ns, ms, s. Plain numbers are treated as milliseconds.
    /// </summary>
    public static class TimeParser
    {
        /// <summary>
        /// Conversion factors from the parsed unit to nanoseconds; "1.5ms" becomes 1.5 * 1_000_000
        /// = 1_500_000 ns.
        /// </summary>
        private const long NsPerMs  = 1_000_000L;
        private const long NsPerSecond = 1_000_000_000L;

        /// <summary>
        /// Converts a time string to nanoseconds.
        /// Returns null when parsing fails.
        /// </summary>
        [CanBeNull]
        public static long? ParseToNanoseconds([CanBeNull] string input)
        {
            // Null, empty and whitespace-only input all yield null, the same result as an
            // unparseable string.
            if (string.IsNullOrWhiteSpace(input))
                return null;

            // Suffix checks run in order ns, ms, s; the "s" branch must exclude "ms" and "ns"
            // because both also end in "s".
            string s = input.Trim();

            // ns suffix: "500ns"
            if (s.EndsWith("ns", StringComparison.OrdinalIgnoreCase) &&
                long.TryParse(s.Substring(0, s.Length - 2), NumberStyles.Integer, CultureInfo.InvariantCulture, out long nsVal))
                return nsVal;

            // ms suffix: "50ms", "1.5ms"
            if (s.EndsWith("ms", StringComparison.OrdinalIgnoreCase) &&
                double.TryParse(s.Substring(0, s.Length - 2), NumberStyles.Float, CultureInfo.InvariantCulture, out double msVal))
                return (long)(msVal * NsPerMs);

            // s suffix (but not ms or ns): "1s", "0.5s"
            if (s.EndsWith("s", StringComparison.OrdinalIgnoreCase) &&
                !s.EndsWith("ms", StringComparison.OrdinalIgnoreCase) &&
                !s.EndsWith("ns", StringComparison.OrdinalIgnoreCase) &&
                double.TryParse(s.Substring(0, s.Length - 1), NumberStyles.Float, CultureInfo.InvariantCulture, out double sVal))
                return (long)(sVal * NsPerSecond);

            // Plain number — treat as milliseconds
            if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double plainVal))
                return (long)(plainVal * NsPerMs);

            // TimeSpan format: "00:01:30.500000" means 1 minute 30.5 sec
            if (TimeSpan.TryParse(s, CultureInfo.InvariantCulture, out var ts))
                return (long)(ts.TotalMilliseconds * NsPerMs);

            // Reached when every form fails, including a suffix with a non-numeric prefix such as
            // "abcms".
            return null;
        }
    }
}
