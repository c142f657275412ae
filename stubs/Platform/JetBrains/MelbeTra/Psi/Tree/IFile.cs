// Stand-in for the vendor platform's IFile: the syntax tree of a file of one language.
using JetBrains.DocumentModel;

namespace JetBrains.MelbeTra.Psi.Tree
{
  public interface IFile : ITreeNode
  {
    /// <summary>The token at an offset of the document, or null.</summary>
    ITreeNode FindTokenAt(DocumentOffset offset);

    /// <summary>The token at an offset of the tree's text (from the file's start), or null.</summary>
    ITreeNode FindTokenAt(TreeOffset offset)
    {
      var fileRange = GetDocumentRange();
      return fileRange.IsValid() ? FindTokenAt(fileRange.StartOffset + offset.Offset) : null;
    }

    /// <summary>The offset of the tree's text (from the file's start) at an offset of the document.</summary>
    TreeOffset Translate(DocumentOffset offset) => new TreeOffset(offset.Offset - GetDocumentRange().StartOffset.Offset);
    TreeTextRange Translate(DocumentRange range) => new TreeTextRange(Translate(range.StartOffset), Translate(range.EndOffset));

    /// <summary>The document range of a range of the tree's text (offsets from the file's start), or an invalid range.</summary>
    DocumentRange GetDocumentRange(TreeTextRange range)
    {
      var fileRange = GetDocumentRange();
      if (!range.IsValid() || !fileRange.IsValid()) return DocumentRange.InvalidRange;
      return new DocumentRange(fileRange.StartOffset + range.StartOffset.Offset, fileRange.StartOffset + range.EndOffset.Offset);
    }
  }
}
