// Stand-in for the profiler's snapshot API (not here): a range of a snapshot's timeline.
namespace JetBrains.Common.Util.Transforms
{
  public readonly record struct ModelRange(long Start, long End);
}
