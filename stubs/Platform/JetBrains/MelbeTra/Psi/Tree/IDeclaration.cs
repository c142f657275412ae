// Stand-in for the vendor platform's IDeclaration: a node that declares an element of the code.
using JetBrains.DocumentModel;

namespace JetBrains.MelbeTra.Psi.Tree
{
  public interface IDeclaration : ITreeNode
  {
    IDeclaredElement DeclaredElement { get; }
    DocumentRange GetNameDocumentRange();
  }
}
