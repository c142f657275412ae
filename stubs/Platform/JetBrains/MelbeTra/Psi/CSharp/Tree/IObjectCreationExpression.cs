// Stand-in for the vendor platform's IObjectCreationExpression (a node of the code model: no file is parsed here, so no such node is made).
using System.Collections.Generic;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface IObjectCreationExpression : ICSharpExpression
  {
    ITokenNode NewKeyword { get; }
    ICreationExpressionInitializer Initializer { get; }
    IList<ICSharpArgument> Arguments { get; }
    IReferenceName TypeName { get; }
  }
}
