// Stand-in for the profiling engine's CallTreeDirection: a call tree from the callers down or from
// the callees up.
namespace JetBrains.DotTrace.Features.CallTree
{
  public enum CallTreeDirection
  {
    Down,
    Up
  }
}
