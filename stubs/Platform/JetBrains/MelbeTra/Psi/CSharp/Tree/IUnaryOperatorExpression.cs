// Stand-in for the vendor platform's IUnaryOperatorExpression (a node of the code model: no file is parsed here, so no such node is made).
using JetBrains.MelbeTra.Psi.Resolve;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface IUnaryOperatorExpression : IUnaryExpression
  {
    IReference Reference { get; }
    ITokenNode OperatorSign { get; }
  }
}
