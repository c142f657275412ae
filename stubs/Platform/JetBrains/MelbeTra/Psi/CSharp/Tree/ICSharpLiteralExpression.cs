// Stand-in for the vendor platform's ICSharpLiteralExpression (a node of the code model: no file is parsed here, so no such node is made).

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface ICSharpLiteralExpression : IPrimaryExpression, IStringLiteralOwner
  {
  }
}
