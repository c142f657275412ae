// Stand-in for the vendor platform's IPostfixOperatorExpression (a node of the code model: no file is parsed here, so no such node is made).
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface IPostfixOperatorExpression : IUnaryExpression
  {
    PostfixOperatorType PostfixOperatorType { get; }
    ITokenNode OperatorSign { get; }
  }
}
