// Stand-in for the coverage core's CoverageNodeId: the id of a node of a snapshot's coverage tree,
// which the engine gives its nodes (null where a lookup finds no node).
using System;

namespace JetBrains.dotCover.Workspace.Contract.CoverageTree
{
  public sealed class CoverageNodeId : IEquatable<CoverageNodeId>
  {
    public CoverageNodeId(int id) => Id = id;

    public int Id { get; }

    public bool Equals(CoverageNodeId other) => other is not null && Id == other.Id;
    public override bool Equals(object obj) => obj is CoverageNodeId other && Equals(other);
    public override int GetHashCode() => Id;
    public override string ToString() => Id.ToString();
  }
}
