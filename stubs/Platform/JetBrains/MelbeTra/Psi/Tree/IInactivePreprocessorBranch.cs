// Stand-in for the vendor platform's IInactivePreprocessorBranch (a node of the code model: no file is parsed here, so no such node is made).

namespace JetBrains.MelbeTra.Psi.Tree
{
  public interface IInactivePreprocessorBranch : ITreeNode
  {
  }
}
