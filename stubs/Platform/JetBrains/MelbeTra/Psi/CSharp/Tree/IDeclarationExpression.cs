// Stand-in for the vendor platform's IDeclarationExpression (a node of the code model: no file is parsed here, so no such node is made).
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface IDeclarationExpression : ICSharpTreeNode
  {
    ITokenNode VarKeyword { get; }
    IVariableDesignation Designation { get; }
  }
}
