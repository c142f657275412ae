// Stand-in for the profiling engine's access to a call tree's roots: builds the tree's nodes
// accessors from its readers.
using JetBrains.Common.Util.DataPipes;
using JetBrains.DotTrace.Common.DalInterface.CallTree;
using JetBrains.DotTrace.Features.CallTree.Backend;
using JetBrains.DotTrace.Features.CallTree.Dfs;

namespace JetBrains.DotTrace.Features.CallTree.Roots
{
  public interface ICallTreeRootsAccess<TPtr>
  {
    IDataProvider<ICallTreeNodesAccessors<TPtr>> BuildNodesAccessors(IDataProvider<IRootsSplitter<TPtr>> rootsSplitter,
      IDataProvider<ICallTreeReader<TPtr>> nodesAccessor, IDataProvider<bool> asyncsSupported,
      IDataProvider<IAsyncMethodServices> asyncMethodServices, IDataProvider<IAsyncMethodCallTreeServices> asyncMethodCallTreeServices,
      IDataProvider<IFuidsMatcher> fuidsMatcher, IDataProvider<CallTreePath[]> excludedPaths, DataPipeLifetime pipeLifetime);
  }
}
