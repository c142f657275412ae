// Stand-in for the vendor platform's C# IIndexerDeclaration: an indexer declaration.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface IIndexerDeclaration : IAccessorOwnerDeclaration, IExpressionBodyOwnerDeclaration
  {
    ITokenNode LBracket { get; }
    ITokenNode RBracket { get; }
    ITokenNode ThisKeyword { get; }
  }
}
