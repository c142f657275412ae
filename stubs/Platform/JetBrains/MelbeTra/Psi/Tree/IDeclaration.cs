// Stand-in for the vendor platform's IDeclaration: a node that declares an element of the code.
using JetBrains.DocumentModel;

namespace JetBrains.MelbeTra.Psi.Tree
{
  public interface IDeclaration : ITreeNode
  {
    IDeclaredElement DeclaredElement { get; }
    DocumentRange GetNameDocumentRange();
    string DeclaredName => DeclaredElement?.ShortName;

    /// <summary>The range of the declared name in its file's text.</summary>
    TreeTextRange GetNameRange()
    {
      var range = GetNameDocumentRange().TextRange;
      return new TreeTextRange(new TreeOffset(range.StartOffset), new TreeOffset(range.EndOffset));
    }
  }
}
