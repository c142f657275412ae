// Stand-in for the profiling engine's CallTreeNodesAccessor: a nodes reader with the paths excluded
// from the tree.
using JetBrains.DotTrace.Common.DalInterface.CallTree;

namespace JetBrains.DotTrace.Features.CallTree.Dfs
{
  public sealed class CallTreeNodesAccessor<TPtr>
  {
    public CallTreeNodesAccessor(ICallTreeReader<TPtr> nodesAccessor, CallTreePath[] excludedPaths)
    {
      NodesAccessor = nodesAccessor;
    }

    public ICallTreeReader<TPtr> NodesAccessor { get; }
  }
}
