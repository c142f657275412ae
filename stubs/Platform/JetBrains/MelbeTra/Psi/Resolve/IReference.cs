// Stand-in for the vendor platform's IReference (a node of the code model: no file is parsed here, so no such node is made).
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.Resolve
{
  public interface IReference
  {
    ITreeNode GetTreeNode();
    IResolveResult Resolve();
  }
}
