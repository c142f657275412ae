// Stand-in for the vendor platform's IUnitTestSessionTreeNode: a node of a session's tree, with its result in the session.

namespace JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel
{
  public interface IUnitTestSessionTreeNode : IUnitTestTreeNode
  {
    LazyNodeValue<UnitTestNodeResult> Result { get; }
  }
}
