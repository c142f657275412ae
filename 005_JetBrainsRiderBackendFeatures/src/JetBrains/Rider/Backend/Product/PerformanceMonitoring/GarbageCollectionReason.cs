/*
 * Lists why a garbage collection started, with each member pinned to a fixed integer so a raw
 * reason number can be cast straight to it.
 */
namespace JetBrains.Rider.Backend.Product.PerformanceMonitoring
{
    public enum GarbageCollectionReason
    {
        AllocSmall = 0,
        Induced = 1,
        LowMemory = 2,
        Empty = 3,
        AllocLarge = 4,
        OutOfSpaceSOH = 5,
        OutOfSpaceLOH = 6,
        InducedNotForced = 7,
        Internal = 8,
        InducedLowMemory = 9,
        InducedCompacting = 10,
        LowMemoryHost = 11,
        PMFullGC = 12
    }
}
