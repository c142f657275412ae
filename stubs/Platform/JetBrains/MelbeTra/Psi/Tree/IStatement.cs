// Stand-in for the vendor platform's IStatement: a statement of code, in any language (a node of the
// code model: no file is parsed here, so no such node is made).
namespace JetBrains.MelbeTra.Psi.Tree
{
  public interface IStatement : ITreeNode
  {
  }
}
