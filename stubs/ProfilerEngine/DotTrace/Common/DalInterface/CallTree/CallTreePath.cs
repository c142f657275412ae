// Stand-in for the profiling engine's CallTreePath: the functions from a call tree's root down to a
// node, and whether the node's continuations and awaits are aggregated.
using System;
using System.Linq;
using JetBrains.Common.Util.Metadata;

namespace JetBrains.DotTrace.Common.DalInterface.CallTree
{
  /// <summary>
  /// Holds functions in order plus two aggregation flags; equality compares all three, the hash
  /// only the functions, and the Change methods return new paths.
  /// </summary>
  public sealed class CallTreePath : IEquatable<CallTreePath>
  {
    private readonly FunctionUIDm[] myFuids;
    private readonly bool myAggregateContinuations;
    private readonly bool myAggregateAwaits;

    public CallTreePath(FunctionUIDm[] fuids, bool aggregateContinuations = false, bool aggregateAwaits = false)
    {
      myFuids = fuids;
      myAggregateContinuations = aggregateContinuations;
      myAggregateAwaits = aggregateAwaits;
    }

    public bool IsRoot() => myFuids.Length == 0;

    public bool StartsWithAThreadRoot() => myFuids.Length > 0 && myFuids[0].IsThreadRoot;

    public CallTreePath ChangeAggregateContinuations(bool aggregate) => new CallTreePath(myFuids, aggregate, myAggregateAwaits);

    public CallTreePath ChangeAggregateAwaits(bool aggregate) => new CallTreePath(myFuids, myAggregateContinuations, aggregate);

    public bool Equals(CallTreePath other) =>
      other != null && myFuids.SequenceEqual(other.myFuids) && myAggregateContinuations == other.myAggregateContinuations &&
      myAggregateAwaits == other.myAggregateAwaits;

    public override bool Equals(object obj) => Equals(obj as CallTreePath);

    public override int GetHashCode() => myFuids.Aggregate(myFuids.Length, (hash, fuid) => hash * 31 + fuid.GetHashCode());
  }
}
