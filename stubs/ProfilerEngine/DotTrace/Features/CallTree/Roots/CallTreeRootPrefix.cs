// Stand-in for the profiling engine's CallTreeRootPrefix: the path to the node shown as a call
// tree's root.
using JetBrains.DotTrace.Common.DalInterface.CallTree;

namespace JetBrains.DotTrace.Features.CallTree.Roots
{
  public sealed class CallTreeRootPrefix
  {
    public CallTreeRootPrefix(CallTreePath path) { Path = path; }
    public CallTreePath Path { get; }
  }
}
