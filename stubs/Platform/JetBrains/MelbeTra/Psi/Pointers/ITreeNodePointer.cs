// Stand-in for the vendor platform's ITreeNodePointer: finds a node of a syntax tree again after the
// tree was parsed anew (null where it is gone).
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.Pointers
{
  public interface ITreeNodePointer<out T> where T : ITreeNode
  {
    T GetTreeNode();
  }
}
