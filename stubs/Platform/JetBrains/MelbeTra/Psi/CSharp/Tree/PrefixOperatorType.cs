// Stand-in for the vendor platform's PrefixOperatorType: the operator of a prefix operator expression.
namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public enum PrefixOperatorType
  {
    INCREMENT,
    DECREMENT
  }
}
