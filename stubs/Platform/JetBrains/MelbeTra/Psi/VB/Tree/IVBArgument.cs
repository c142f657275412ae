// Stand-in for the vendor platform's IVBArgument: an argument of a Visual Basic call or attribute, by its expression.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.VB.Tree
{
  public interface IVBArgument : ITreeNode
  {
    IVBExpression Expression { get; }
  }
}
