// Stand-in for the coverage core's reverse coverage: a node's covering tests are those whose
// coverage groups of the snapshots hold a statement of the node. The stand-in engine measures no
// coverage, so its snapshots hold no test's group and no test covers a node.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.dotCover.Workspace.Contract.CoverageTree;
using JetBrains.dotCover.Workspace.Contract.UnitTesting;

namespace JetBrains.dotCover.Workspace.Contract.CoverageTreeReverseCoverage
{
  public sealed class CoverageTreeReverseCoverageProvider : ICoverageTreeReverseCoverageProvider
  {
    public Task<IEnumerable<UnitTestSessionTestId>> GetTestsCoveringNode(CoverageNodeId nodeId) =>
      Task.FromResult(Enumerable.Empty<UnitTestSessionTestId>());
  }
}
