// Stand-in for the profiling engine's CallTreePathWithAccessData: a call tree's path with the nodes
// accessor it is read through.
using JetBrains.DotTrace.Common.DalInterface.CallTree;
using JetBrains.DotTrace.Features.CallTree.Dfs;

namespace JetBrains.DotTrace.Features.CallTree.Other
{
  public sealed class CallTreePathWithAccessData<TPtr>
  {
    public CallTreePathWithAccessData(CallTreePath path, CallTreeNodesAccessor<TPtr> accessData)
    {
    }
  }
}
