// Stand-in for the vendor platform's IPrefixOperatorExpression (a node of the code model: no file is parsed here, so no such node is made).
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface IPrefixOperatorExpression : IUnaryExpression
  {
    PrefixOperatorType PrefixOperatorType { get; }
    ITokenNode OperatorSign { get; }
  }
}
