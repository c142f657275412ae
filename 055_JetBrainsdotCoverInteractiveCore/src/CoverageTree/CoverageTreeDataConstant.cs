using System.Collections.Generic;
using JetBrains.Application.DataContext;
using JetBrains.dotCover.Workspace.Contract.CoverageTree;

namespace JetBrains.dotCover.Interactive.Core.CoverageTree
{
  /// <summary>
  /// The data about a coverage tree that a data context holds.
  /// </summary>
  public static class CoverageTreeDataConstant
  {
    /// <summary>
    /// The nodes selected in the coverage tree of the focused workspace.
    /// </summary>
    public static readonly DataConstant<IEnumerable<CoverageNodeId>> SELECTED_NODES = new DataConstant<IEnumerable<CoverageNodeId>>("CoverageTreeSelectedNodes");
  }
}
