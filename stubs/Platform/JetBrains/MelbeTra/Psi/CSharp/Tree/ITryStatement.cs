// Stand-in for the vendor platform's ITryStatement (a node of the code model: no file is parsed here, so no such node is made).
using System.Collections.Generic;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface ITryStatement : ICSharpStatement, ICSharpTreeNode
  {
    IBlock Try { get; }
    ITokenNode TryKeyword { get; }
    TreeNodeEnumerable<ICatchClause> CatchesEnumerable { get; }
    ITokenNode FinallyKeyword { get; }
    IBlock FinallyBlock { get; }
  }
}
