// Stand-in for the vendor platform's IStringLiteralOwner: a C# expression made of string literals.
using System.Collections.Generic;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface IStringLiteralOwner : ICSharpExpression
  {
    IReadOnlyList<ITokenNode> StringLiterals { get; }
  }
}
