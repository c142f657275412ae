// Stand-in for the vendor platform's TreeModelBrowser: the data constants of a tree browser.
using System.Collections.Generic;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.TreeModels;

namespace JetBrains.Application.UI.TreeBrowser
{
  public static class TreeModelBrowser
  {
    /// <summary>The nodes selected in a tree browser.</summary>
    public static readonly DataConstant<IList<TreeModelNode>> TREE_MODEL_NODES = new DataConstant<IList<TreeModelNode>>("TREE_MODEL_NODES");
  }
}
