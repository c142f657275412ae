/*
 * Profile timing: total length, an optional selected range in nanoseconds, and the tick rate per
 * second.
 */
namespace JetBrains.DotTrace.Sdk
{
    public interface IProfileTimeInfo
    {
        long TotalDurationNs { get; }
        (long, long)? SelectedRangeNs { get; }
        ulong TicksPerSecond { get; }
    }
}
