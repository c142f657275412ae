// Stand-in for the vendor platform's IInterpolatedStringExpression: a C# interpolated string, with
// the tokens of its literal parts.
using System.Collections.Generic;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface IInterpolatedStringExpression : IStringLiteralOwner
  {
    IReadOnlyList<ITokenNode> Literals { get; }
  }
}
