namespace JetBrains.Rider.Backend.Product.PerformanceMonitoring
{
    /// <summary>
    /// Numeric values must match the GC type field of runtime GC events.
    /// </summary>
    public enum GarbageCollectionType
    {
        NonConcurrentGC = 0,
        BackgroundGC = 1,
        ForegroundGC = 2
    }
}
