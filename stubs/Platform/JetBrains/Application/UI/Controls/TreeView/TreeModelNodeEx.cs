// Stand-in for the vendor platform's helpers of tree model nodes: the data a node stands for.
using JetBrains.Application.UI.TreeModels;

namespace JetBrains.Application.UI.Controls.TreeView
{
  public static class TreeModelNodeEx
  {
    public static object GetMeaningfulDataValue(this TreeModelNode node) => node.DataValue;
  }
}
