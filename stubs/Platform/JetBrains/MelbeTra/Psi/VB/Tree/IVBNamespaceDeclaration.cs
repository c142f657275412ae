// Stand-in for the vendor platform's IVBNamespaceDeclaration (a node of the code model: no file is parsed here, so no such node is made).
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.VB.Tree
{
  public interface IVBNamespaceDeclaration : IDeclaration, IVBTreeNode
  {
    ITokenNode NamespaceKeyword { get; }
    string ShortName { get; }
    System.Collections.Generic.IEnumerable<IVBTypeDeclaration> TypeDeclarations { get; }
  }
}
