// Stand-in for the vendor platform's IMultipleLocalVariableDeclaration (a node of the code model: no file is parsed here, so no such node is made).
namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface IMultipleLocalVariableDeclaration : ICSharpTreeNode
  {
    JetBrains.MelbeTra.Psi.Tree.ITokenNode VarKeyword { get; }
  }
}
