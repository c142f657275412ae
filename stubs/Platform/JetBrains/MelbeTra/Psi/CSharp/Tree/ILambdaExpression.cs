// Stand-in for the vendor platform's ILambdaExpression (a node of the code model: no file is parsed here, so no such node is made).
using System.Collections.Generic;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface ILambdaExpression : ICSharpExpression
  {
    IBlock BodyBlock { get; }
    ICSharpExpression BodyExpression { get; }
  }
}
