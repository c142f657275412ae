/*
 * Aggregates garbage-collection durations per generation and tracks the managed heap size for the
 * backend's performance metrics. OnGC records each in-range collection's duration under its
 * generation. Blocking collections are also recorded in a second, blocking-only aggregator that
 * additionally totals elapsed time. OnHeapStats stores the latest snapshot and feeds the heap-size
 * aggregator. The snapshot field is volatile, so TryGetCurrentHeapStats sees the newest reference
 * written by the event handler.
 */
using System;
using JetBrains.Application.Logging;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Collections;

namespace JetBrains.Rider.Backend.Product.PerformanceMonitoring
{
    internal class GCLogger
    {
        /// <summary>
        /// Only blocking collections longer than 500 ms are logged individually; the threshold does
        /// not affect the aggregators.
        /// </summary>
        private static readonly TimeSpan LONG_GC_THRESHOLD = TimeExtensions.Milliseconds(500);

        public static readonly int GC_MAX_GENERATION = GC.MaxGeneration;
        /// <summary>
        /// Generations run from 0 through GC.MaxGeneration, so the arrays need one extra slot; for
        /// example, with MaxGeneration 2 each array holds three aggregators, named gen0 through
        /// gen2.
        /// </summary>
        public static readonly int GC_GENERATIONS_COUNT = GC.MaxGeneration + 1;

        private readonly ILogger myLogger;

        private readonly TimePerformanceAggregator[] myAggregatorsByGeneration = new TimePerformanceAggregator[GC_GENERATIONS_COUNT];
        private readonly TimePerformanceAggregator[] myBlockingGcAggregatorsByGeneration = new TimePerformanceAggregator[GC_GENERATIONS_COUNT];
        private readonly DataSizePerformanceAggregator myHeapSizeAggregator;

        private volatile HeapStats myCurrentHeapStats;

        public GCLogger(Lifetime lifetime, ILogger logger)
        {
            myLogger = logger;

            for (int gen = 0; gen < GC_GENERATIONS_COUNT; gen++)
            {
                myAggregatorsByGeneration[gen] = new TimePerformanceAggregator(lifetime, logger, $"backend.gc.gen{gen}.time")
                                                .WithDefaultQuantiles();

                myBlockingGcAggregatorsByGeneration[gen] = new TimePerformanceAggregator(lifetime, logger, $"backend.gc.gen{gen}.time.blocking")
                                                          .WithDefaultQuantiles()
                                                          .WithTotalElapsedTime();

                myHeapSizeAggregator = new DataSizePerformanceAggregator(lifetime, logger, $"backend.gc.heap.size")
                                      .WithQuantile(1);
            }
        }

        public void OnGC(GarbageCollectionInfo gc)
        {
            // The long-GC log runs before the range check, so a collection with an out-of-range
            // generation can still be logged here.
            if (gc.Duration > LONG_GC_THRESHOLD && gc.IsBlocking)
                myLogger.Info($"Long Blocking GC detected. {gc}");

            // Guards the array indexing below; such collections get a warning and are left out of
            // every aggregator.
            if (gc.Generation > GC_MAX_GENERATION || gc.Generation < 0)
            {
                myLogger.Warn($"Observed GC with suspicious generation = {gc.Generation}.");
                return;
            }

            myAggregatorsByGeneration[gc.Generation].AddValue(gc.Duration);
            if (gc.IsBlocking)
                myBlockingGcAggregatorsByGeneration[gc.Generation].AddValue(gc.Duration);
        }

        public void OnHeapStats(HeapStats heapStats)
        {
            myCurrentHeapStats = heapStats;
            myHeapSizeAggregator.AddValue(heapStats.ManagedHeapSize);
        }

        public bool TryGetCurrentHeapStats(out HeapStats stats)
        {
            // The field is null until the first heap-stats event arrives, and in that case this
            // returns false.
            stats = myCurrentHeapStats;
            return stats != null;
        }
    }
}
