/*
 * One indexed time slice with its nanosecond bounds, its CPU usage and its GC pause time.
 */
namespace JetBrains.DotTrace.Sdk
{
    public interface ITimelineBucket
    {
        int Index { get; }
        long StartNs { get; }
        long EndNs { get; }
        double CpuUsage { get; }
        long GcPauseNs { get; }
    }
}
