// Stand-in for the profiler's snapshot API (not here): the id of a function in a snapshot.
namespace JetBrains.Common.Util.Metadata
{
  public readonly record struct FunctionUIDm(long Value);
}
