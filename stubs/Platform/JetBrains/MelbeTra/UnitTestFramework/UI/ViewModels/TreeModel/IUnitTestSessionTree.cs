// Stand-in for the vendor platform's IUnitTestSessionTree: the tree of a session's tests, whose nodes have results.
using JetBrains.MelbeTra.UnitTestFramework.Session;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.Filters;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel
{
  public interface IUnitTestSessionTree : IUnitTestTree
  {
    IUnitTestSession Session { get; }
    new UnitTestSessionTreeNode Root { get; }
  }
}
