// Stand-in for the coverage core's mapping of a region of source code to the coverage tree's node
// that holds it, a component of an opened snapshot.
using System.Threading.Tasks;
using JetBrains.dotCover.Workspace.Contract.CoverageTree;

namespace JetBrains.dotCover.Workspace.Contract.SourceCodeMapping
{
  public interface ISourceCodeToCoverageTreeMapper
  {
    /// <summary>The node of the method whose statements the region touches; null where none does.</summary>
    Task<CoverageNodeId> TryFindCoverageNode(SourceCodeInfo sourceCodeInfo);
  }
}
