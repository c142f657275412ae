/*
 * Immutable record of one finished garbage collection: its local start time, duration, generation,
 * sequence number, type and reason. It also provides a blocking flag and a one-line text form used
 * for logging.
 */
using System;
using JetBrains.Diagnostics;
using JetBrains.Rd;
using JetBrains.Serialization;

namespace JetBrains.Rider.Backend.Product.PerformanceMonitoring
{
    public class GarbageCollectionInfo
    {
        public GarbageCollectionInfo(
            DateTimeOffset startTimestamp,
            TimeSpan duration,
            int generation,
            int number,
            GarbageCollectionType type,
            GarbageCollectionReason reason)
        {
            StartTimestamp = startTimestamp;
            Duration = duration;
            Generation = generation;
            Number = number;
            Type = type;
            Reason = reason;
        }

        public DateTimeOffset StartTimestamp { get; }
        public TimeSpan Duration { get; }
        public int Generation { get; }
        public int Number { get; }
        public GarbageCollectionType Type { get; }
        public GarbageCollectionReason Reason { get; }

        /// <summary>
        /// The type pattern binds before &amp;&amp;, so blocking means a blocking ephemeral or
        /// foreground collection whose reason is not Induced.
        /// </summary>
        public bool IsBlocking => Type is GarbageCollectionType.BlockingEphemeral or GarbageCollectionType.ForegroundGC
                                  && Reason != GarbageCollectionReason.Induced;

        public override string ToString()
        {
            // Duration is truncated to whole milliseconds. For example, a 620.7 ms gen-2
            // collection starting at 10:15:03.250 reads "Gen-2. 620ms
            // (10:15:03.250-10:15:03.870)", where the end time is the start plus the duration.
            return $"Gen-{Generation}. {(long)Duration.TotalMilliseconds}ms ({StartTimestamp:HH:mm:ss.fff}-{StartTimestamp + Duration:HH:mm:ss.fff}). Type = {Type}. Reason = {Reason}. Number = {Number}.";
        }
    }
}
