// Stand-in for the vendor platform's IParenthesizedExpression (a node of the code model: no file is parsed here, so no such node is made).

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface IParenthesizedExpression : IPrimaryExpression
  {
  }
}
