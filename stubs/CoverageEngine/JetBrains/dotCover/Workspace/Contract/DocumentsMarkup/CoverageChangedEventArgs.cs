// Stand-in for the coverage core's change of a document's coverage: the statements whose ranges
// moved and the methods whose coverage changed; null where the change is not known in detail.
using System.Collections.Generic;
using JetBrains.dotCover.Workspace.Contract.CoverageTree;

namespace JetBrains.dotCover.Workspace.Contract.DocumentsMarkup
{
  public sealed class CoverageChangedEventArgs
  {
    public CoverageChangedEventArgs(IReadOnlyCollection<StatementId> statementsWithChangedRanges, IReadOnlyCollection<CoverageNodeId> nodesWithChangedCoverageDetails)
    {
      StatementsWithChangedRanges = statementsWithChangedRanges;
      NodesWithChangedCoverageDetails = nodesWithChangedCoverageDetails;
    }

    public IReadOnlyCollection<StatementId> StatementsWithChangedRanges { get; }
    public IReadOnlyCollection<CoverageNodeId> NodesWithChangedCoverageDetails { get; }
  }
}
