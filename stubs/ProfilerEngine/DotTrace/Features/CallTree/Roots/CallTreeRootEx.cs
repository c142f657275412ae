// Stand-in for the profiling engine's pipes over a call tree's root: the payload of its continuations
// and awaits, and whether it has continuations. The engine that reads them is not here, so these
// pipes never have a value.
using System;
using JetBrains.Common.Util.DataPipes;
using JetBrains.DotTrace.Common.DalInterface.CallTree;
using JetBrains.DotTrace.Common.DalInterface.CallTree.Payloads;
using JetBrains.DotTrace.Common.DalInterface.SnapshotDataApi.Payloads;
using JetBrains.DotTrace.Features.CallTree.Backend;
using JetBrains.DotTrace.Features.CallTree.Dfs;

namespace JetBrains.DotTrace.Features.CallTree.Roots
{
  public static class CallTreeRootEx
  {
    public static IDataProvider<TypedPayload<TPayload>> ComputeDiff<TPtr, TPayload>(this IDataProvider<CallTreePath> root,
      Func<CallTreePath, CallTreePath> current, Func<CallTreePath, CallTreePath> previous, DataPipeLifetime pipeLifetime,
      IDataProvider<CallTreePayloads<TPtr, TPayload>> payloads, IDataProvider<CallTreeNodesAccessor<TPtr>> nodesAccessor) =>
      DataProviders.CreateWithoutValue<TypedPayload<TPayload>>();

    public static IDataProvider<bool> BuildHasContinuationsProvider<TPtr>(this IDataProvider<CallTreePath> root,
      IDataProvider<IAsyncMethodCallTreeServices> asyncMethodCallTreeServices, IDataProvider<CallTreeNodesAccessor<TPtr>> nodesAccessor,
      DataPipeLifetime pipeLifetime) =>
      DataProviders.CreateWithoutValue<bool>();
  }
}
