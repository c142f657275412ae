// Stand-in for the vendor platform's helpers of foldings: whether a range spans lines, and where the line before an offset ends.
using JetBrains.DocumentModel;

namespace JetBrains.MelbeTra.Daemon.CodeFolding
{
  public static class CodeFoldingUtil
  {
    public static bool HasNewLine(this DocumentRange range) => range.IsValid() && range.GetText().IndexOfAny(new[] { '\n', '\r' }) >= 0;

    /// <summary>Folds a documentation comment that spans lines.</summary>
    public static void AddXmlDocCommentFolding(FoldingHighlightingConsumer context, JetBrains.MelbeTra.Psi.Tree.IDocCommentBlock docComment) =>
      context.AddTreeNodeFolding("MelbeTra Comments Folding", docComment, "/// ...");

    /// <summary>The range of the node and the nodes of the same kind before it, whitespace between them aside.</summary>
    public static DocumentRange GetRangeForListOfSimilarTreeNodes<T>(JetBrains.MelbeTra.Psi.Tree.ITreeNode node) where T : class, JetBrains.MelbeTra.Psi.Tree.ITreeNode
    {
      var first = node;
      for (var previous = node.PrevSibling; previous != null; previous = previous.PrevSibling)
      {
        if (previous is T) first = previous;
        else if (previous.GetText().Trim().Length > 0) break;
      }
      return new DocumentRange(first.GetDocumentRange().StartOffset, node.GetDocumentRange().EndOffset);
    }

    /// <summary>The offset just after the last line break between the two offsets, or the end offset when there is none.</summary>
    public static int FindLastNewLineOffset(IDocument document, int startOffset, int endOffset)
    {
      var text = document.GetText();
      for (var offset = endOffset - 1; offset >= startOffset; offset--)
        if (text[offset] == '\n') return offset + 1;
      return endOffset;
    }
  }
}
