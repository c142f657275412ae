// Stand-in for the vendor platform's IFile: the syntax tree of a file of one language.
using JetBrains.DocumentModel;

namespace JetBrains.MelbeTra.Psi.Tree
{
  public interface IFile : ITreeNode
  {
    /// <summary>The token at an offset of the document, or null.</summary>
    ITreeNode FindTokenAt(DocumentOffset offset);
  }
}
