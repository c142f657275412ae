// Stand-in for the vendor platform's IAsxxMainDirective (a node of the code model: no file is parsed here, so no such node is made).
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.Asxx.Tree
{
  public interface IAsxxMainDirective : ITreeNode
  {
  }
}
