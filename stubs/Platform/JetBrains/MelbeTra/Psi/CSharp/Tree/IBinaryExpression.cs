// Stand-in for the vendor platform's IBinaryExpression (a node of the code model: no file is parsed here, so no such node is made).
using JetBrains.MelbeTra.Psi.Resolve;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface IBinaryExpression : ICSharpExpression
  {
    IReference Reference { get; }
    ITokenNode OperatorSign { get; }
  }
}
