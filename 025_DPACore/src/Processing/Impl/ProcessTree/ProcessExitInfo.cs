/*
 * Identifies a process by its id together with its creation time, so a reused id with another
 * start time stays distinct.
 */
namespace DPA.Core.Processing.Impl.ProcessTree;

public struct ProcessExitInfo(int processId, DateTime creationTime)
{
    public readonly int ProcessId = processId;
    public readonly DateTime CreationTime = creationTime;

    public static readonly IEqualityComparer<ProcessExitInfo> Comparer = new EqualityComparer();

    private sealed class EqualityComparer : IEqualityComparer<ProcessExitInfo>
    {
        public bool Equals(ProcessExitInfo x, ProcessExitInfo y) =>
            x.ProcessId == y.ProcessId && x.CreationTime.Equals(y.CreationTime);

        /// <summary>
        /// The id is multiplied by 397 before being XORed with the time hash, which spreads nearby
        /// ids apart.
        /// </summary>
        public int GetHashCode(ProcessExitInfo obj) => obj.ProcessId * 397 ^ obj.CreationTime.GetHashCode();
    }
}
