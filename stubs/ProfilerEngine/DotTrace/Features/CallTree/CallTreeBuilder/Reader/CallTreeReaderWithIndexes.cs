// Stand-in for the profiling engine's CallTreeReaderWithIndexes: the nodes reader that it builds with
// its indexes from a snapshot's call tree data. The engine that builds it is not here, so the pipe
// never has a value.
using JetBrains.Common.Util.DataPipes;
using JetBrains.DotTrace.Features.CallTree.Dfs;

namespace JetBrains.DotTrace.Features.CallTree.CallTreeBuilder.Reader
{
  public static class CallTreeReaderWithIndexes
  {
    public static IDataProvider<ICallTreeReader<TPtr>> CreateReaderWithIndexesAccessorProvider<TPtr>(ICallTreeAccessors<TPtr> accessors) =>
      DataProviders.CreateWithoutValue<ICallTreeReader<TPtr>>();
  }
}
