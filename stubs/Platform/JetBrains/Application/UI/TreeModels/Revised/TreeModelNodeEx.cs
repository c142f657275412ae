// Stand-in for the vendor platform's helpers of tree-model nodes.
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel;

namespace JetBrains.Application.UI.TreeModels.Revised
{
  public static class TreeModelNodeEx
  {
    /// <summary>How many nodes are above the node (0 for the root).</summary>
    public static int GetDepth(this IUnitTestTreeNode node)
    {
      var depth = 0;
      for (var parent = node.Parent; parent != null; parent = parent.Parent) depth++;
      return depth;
    }
  }
}
