// Stand-in for the vendor platform's C# IOperatorDeclaration: an operator declaration.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface IOperatorDeclaration : ICSharpDeclaration
  {
    IBlock Body { get; }
    ITokenNode OperatorKeyword { get; }
  }
}
