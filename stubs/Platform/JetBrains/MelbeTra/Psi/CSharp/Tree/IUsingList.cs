// Stand-in for the vendor platform's IUsingList (a node of the code model: no file is parsed here, so no such node is made).
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface IUsingList : ICSharpTreeNode
  {
    IEnumerable<IUsingDirective> ImportsEnumerable { get; }
  }
}
