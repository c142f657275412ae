// Stand-in for the vendor platform's ITsReferenceName (a node of the code model: no file is parsed here, so no such node is made).
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.JavaScript.Tree.TypeScript
{
  public interface ITsReferenceName : ITreeNode
  {
    ITsReferenceName Qualifier { get; }
    string ShortName { get; }
  }
}
