// Stand-in for the profiling engine's CallTreeService: the service of a call tree's nodes over a
// snapshot's nodes reader. The engine that orders and serves the nodes is not here.
using System;
using JetBrains.Common.Util.RemotableTree;
using JetBrains.DotTrace.Common.DalInterface.SnapshotDataApi.Payloads;
using JetBrains.DotTrace.DataStructures.CallTree;
using JetBrains.DotTrace.DataStructures.Other.Payloads;
using JetBrains.DotTrace.Features.CallTree.Backend;
using JetBrains.DotTrace.Features.CallTree.Dfs;

namespace JetBrains.DotTrace.Features.CallTree
{
  public sealed class CallTreeService<TPtr, TPayload> : ICallTreeService<TPayload>
  {
    public CallTreeService(ICallTreeReader<TPtr> nodesAccessor, IAsyncMethodServices asyncMethodServices, IFuidsMatcher fuidsMatcher,
      CallTreePayloads<TPtr, TPayload> payloads, IPayloadNormalizer<TPayload> normalizer,
      Comparison<TreeNode<CallTreeNodeId, CallTreeNodeInfo<TPayload>>> rootsComparer, int version)
    {
    }

    public static int CompareTreeNodes(TreeNode<CallTreeNodeId, CallTreeNodeInfo<TPayload>> x, TreeNode<CallTreeNodeId, CallTreeNodeInfo<TPayload>> y) =>
      throw new NotSupportedException("The profiling engine's call tree is not here.");
  }
}
