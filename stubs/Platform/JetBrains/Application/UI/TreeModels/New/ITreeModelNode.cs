// Stand-in for the vendor platform's ITreeModelNode: a node of a tree model (the unit-test trees are the only trees of this stand-in, so a node is one of theirs).
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel;

namespace JetBrains.Application.UI.TreeModels.New
{
  public interface ITreeModelNode : IUnitTestTreeNode
  {
    new ITreeModelNode Parent { get; }
    new System.Collections.Generic.IEnumerable<ITreeModelNode> Children { get; }
    object DataValue { get; }
  }
}
