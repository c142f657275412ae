// Stand-in for the vendor platform's ICSharpArgument: an argument of a call or attribute, by its value.

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface ICSharpArgument : ICSharpTreeNode
  {
    ICSharpExpression Value { get; }
  }
}
