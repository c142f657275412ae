// Stand-in for the vendor platform's TreeModelBrowser: the data constants of a tree view's controller and selected nodes.
using System.Collections.Generic;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Controls.TreeView;
using JetBrains.Application.UI.TreeModels;

namespace JetBrains.Application.UI.TreeBrowser
{
  public static class TreeModelBrowser
  {
    public static readonly DataConstant<ITreeViewController> TREE_MODEL_DESCRIPTOR = new DataConstant<ITreeViewController>("TreeModelBrowser.TREE_MODEL_DESCRIPTOR");
    public static readonly DataConstant<IList<TreeModelNode>> TREE_MODEL_NODES = new DataConstant<IList<TreeModelNode>>("TreeModelBrowser.TREE_MODEL_NODES");
  }
}
