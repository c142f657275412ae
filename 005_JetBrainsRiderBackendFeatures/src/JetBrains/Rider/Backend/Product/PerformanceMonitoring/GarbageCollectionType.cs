namespace JetBrains.Rider.Backend.Product.PerformanceMonitoring
{
    /// <summary>
    /// Numeric values must match the GC type field of runtime GC events.
    /// </summary>
    public enum GarbageCollectionType
    {
        NonConcurrentGC = 0,
        /// <summary>The runtime's non-concurrent (blocking) collection, under the name its callers give it.</summary>
        BlockingEphemeral = NonConcurrentGC,
        BackgroundGC = 1,
        ForegroundGC = 2
    }
}
