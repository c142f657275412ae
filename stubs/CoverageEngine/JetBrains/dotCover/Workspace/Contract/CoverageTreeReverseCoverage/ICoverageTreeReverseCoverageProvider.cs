// Stand-in for the coverage core's reverse coverage of an opened snapshot: the tests that covered
// a node of the coverage tree.
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.dotCover.Workspace.Contract.CoverageTree;
using JetBrains.dotCover.Workspace.Contract.UnitTesting;

namespace JetBrains.dotCover.Workspace.Contract.CoverageTreeReverseCoverage
{
  public interface ICoverageTreeReverseCoverageProvider
  {
    Task<IEnumerable<UnitTestSessionTestId>> GetTestsCoveringNode(CoverageNodeId nodeId);
  }
}
