// Stand-in for the vendor platform's PostfixOperatorType: the operator of a postfix operator expression.
namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public enum PostfixOperatorType
  {
    INCREMENT,
    DECREMENT
  }
}
