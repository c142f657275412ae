// Stand-in for the vendor platform's IVBExpression: a Visual Basic expression, with its value where it is a constant.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.VB.Tree
{
  public interface IVBExpression : ITreeNode
  {
    ConstantValue ConstantValue { get; }
  }
}
