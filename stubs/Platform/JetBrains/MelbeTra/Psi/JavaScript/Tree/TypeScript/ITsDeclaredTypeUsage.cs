// Stand-in for the vendor platform's ITsDeclaredTypeUsage (a node of the code model: no file is parsed here, so no such node is made).
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.JavaScript.Tree.TypeScript
{
  public interface ITsDeclaredTypeUsage : ITreeNode
  {
    ITsReferenceName ModuleName { get; }
  }
}
