// Stand-in for the profiling engine's information about a call tree's prefix (the path to a node).
namespace JetBrains.DotTrace.Features.CallTree.Other
{
  public sealed class CallTreePrefixInfo<TPayload>
  {
  }
}
