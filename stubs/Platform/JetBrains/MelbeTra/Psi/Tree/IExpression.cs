// Stand-in for the vendor platform's IExpression: a node of a code model's tree that is an expression.
namespace JetBrains.MelbeTra.Psi.Tree
{
  public interface IExpression : ITreeNode
  {
  }
}
