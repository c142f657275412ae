// Stand-in for the vendor platform's ITypeofExpression (a node of the code model: no file is parsed here, so no such node is made).
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface ITypeofExpression : IPrimaryExpression
  {
    ITokenNode TypeofKeyword { get; }
  }
}
