// Stand-in for the vendor platform's ICSharpExpression (a node of the code model: no file is parsed here, so no such node is made).
using System.Collections.Generic;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface ICSharpExpression : ICSharpTreeNode, IExpression
  {
    /// <summary>The expression's value where it is a constant.</summary>
    ConstantValue ConstantValue { get; }
  }
}
