// Stand-in for the vendor platform's ICSharpNamespaceDeclaration (a node of the code model: no file is parsed here, so no such node is made).
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface ICSharpNamespaceDeclaration : ICSharpTreeNode, ICSharpTypeAndNamespaceHolderDeclaration
  {
    string QualifiedName { get; }
    IEnumerable<ICSharpTypeDeclaration> TypeDeclarations { get; }
  }
}
