// Stand-in for the profiling engine's CallTreePathHelpers: pairs a call tree's path with the nodes
// accessor it is read through.
using JetBrains.DotTrace.Common.DalInterface.CallTree;
using JetBrains.DotTrace.Features.CallTree.Dfs;

namespace JetBrains.DotTrace.Features.CallTree.Other
{
  public static class CallTreePathHelpers
  {
    public static CallTreePathWithAccessData<TPtr> PathAndAccessDataLoader<TPtr>(CallTreePath path, CallTreeNodesAccessor<TPtr> accessData) =>
      new CallTreePathWithAccessData<TPtr>(path, accessData);
  }
}
