/*
 * Snapshot of per-generation managed heap sizes at one moment; a null array becomes empty, so the
 * sum in ManagedHeapSize is then 0.
 */
using System;
using System.Linq;

namespace JetBrains.Rider.Backend.Product.PerformanceMonitoring
{
    public class HeapStats
    {
        public HeapStats(DateTime timeStamp, long[] generationSizes)
        {
            TimeStamp = timeStamp;
            GenerationSizes = generationSizes ?? Array.Empty<long>();
        }

        public DateTime TimeStamp { get; }
        public long[] GenerationSizes { get; }

        public long ManagedHeapSize => GenerationSizes.Sum();
    }
}
