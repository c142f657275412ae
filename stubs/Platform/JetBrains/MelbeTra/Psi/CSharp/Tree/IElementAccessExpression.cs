// Stand-in for the vendor platform's IElementAccessExpression (a node of the code model: no file is parsed here, so no such node is made).
using System.Collections.Generic;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface IElementAccessExpression : ICSharpExpression
  {
    ITokenNode LBracket { get; }
    ITokenNode RBracket { get; }
    JetBrains.MelbeTra.Psi.Resolve.IReference Reference { get; }
  }
}
