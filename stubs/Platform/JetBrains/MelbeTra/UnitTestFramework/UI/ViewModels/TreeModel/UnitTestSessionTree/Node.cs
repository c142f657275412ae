// Stand-in for the vendor platform's nodes of a session's tree: a node that shows an element or a group of them.
using JetBrains.Application.UI.TreeModels;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel.UnitTestSessionTree
{
  public abstract class Node : TreeModelNode
  {
    protected Node(TreeModelNode parent, object dataValue) : base(parent, dataValue) { }
  }
}
