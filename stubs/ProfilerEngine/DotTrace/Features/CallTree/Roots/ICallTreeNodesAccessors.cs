// Stand-in for the profiling engine's nodes accessors of a call tree: split by thread, merged, and
// the paths excluded from both.
using JetBrains.DotTrace.Common.DalInterface.CallTree;
using JetBrains.DotTrace.Features.CallTree.Dfs;

namespace JetBrains.DotTrace.Features.CallTree.Roots
{
  public interface ICallTreeNodesAccessors<TPtr>
  {
    ICallTreeReader<TPtr> SplittedNodesAccessor { get; }
    ICallTreeReader<TPtr> MergedNodesAccessor { get; }
    CallTreePath[] ExcludedPaths { get; }
  }
}
