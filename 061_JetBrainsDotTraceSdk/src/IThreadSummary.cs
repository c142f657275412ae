/*
 * Summary of one thread: its name, its running time, and its first and last activity times in
 * nanoseconds.
 */
namespace JetBrains.DotTrace.Sdk
{
    public interface IThreadSummary
    {
        string Name { get; }
        long RunningTimeNs { get; }
        long FirstActivityNs { get; }
        long LastActivityNs { get; }
    }
}
