// Stand-in for the coverage core's structure of an opened snapshot's coverage tree.
using System.Threading.Tasks;

namespace JetBrains.dotCover.Workspace.Contract.CoverageTree
{
  public interface ICoverageTreeStructureProvider
  {
    Task<int> GetEstimatedNodesCount();
  }
}
