// Stand-in for the vendor platform's C# IMethodDeclaration: a method declaration.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface IMethodDeclaration : ICSharpDeclaration
  {
    new IMethod DeclaredElement { get; }
    IBlock Body { get; }
    IArrowExpressionClause ArrowClause { get; }
  }
}
