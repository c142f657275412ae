// Stand-in for the vendor platform's ICSharpTypeAndNamespaceHolderDeclaration (a node of the code model: no file is parsed here, so no such node is made).
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface ICSharpTypeAndNamespaceHolderDeclaration : ICSharpTreeNode
  {
    IEnumerable<IUsingDirective> Imports { get; }
  }
}
