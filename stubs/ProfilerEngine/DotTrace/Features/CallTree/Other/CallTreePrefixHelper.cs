// Stand-in for the profiling engine's CallTreePrefixHelper: reads the information about a call
// tree's prefix from its nodes. The engine's reader is not here.
using System;
using JetBrains.Common.Util;
using JetBrains.Common.Util.Metadata;
using JetBrains.Common.Util.Tasks;
using JetBrains.DotTrace.Common.DalInterface.CallTree;
using JetBrains.DotTrace.Common.DalInterface.SnapshotDataApi.Payloads;
using JetBrains.DotTrace.Features.CallTree.Dfs;

namespace JetBrains.DotTrace.Features.CallTree.Other
{
  public static class CallTreePrefixHelper
  {
    public static CallTreePrefixInfo<TPayload> LoadPrefixInfo<TPtr, TPayload>(ICallTreeReader<TPtr> nodesAccessor,
      CallTreePayloads<TPtr, TPayload> payloads, CallTreePath prefix, IAccessor<FuncDataMapper<FunctionUIDm, bool>> systemness,
      IFuidsMatcher fuidsMatcher, IExecutionController controller) =>
      throw new NotSupportedException("The profiling engine's call tree is not here.");
  }
}
