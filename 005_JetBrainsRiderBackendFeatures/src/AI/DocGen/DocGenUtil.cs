/*
 * Helpers for AI doc generation. IsIncompleteDoc judges whether an XML doc comment still lacks a
 * usable summary, and the document extensions write doc text into an IDocument.
 * InsertOrReplaceCommentText inserts before the declaration when there is no comment node,
 * otherwise it replaces the node's text. Both paths format through FormatDoc to the indent of the
 * target line and return the range of the written text.
 */
using System.Text;
using JetBrains.Annotations;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Psi.Xml.Tree;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.AI.DocGen;

public static class DocGenUtil
{
  public static bool IsIncompleteDoc([NotNull] this IXmlFile xmlFile)
  {
    var innerTags = xmlFile.InnerTags;
    var tagList = innerTags.ToListWhere(tag =>
        tag.GetFullTagName() == "summary");
    // With summary tags present, the doc is complete only if one of them has a footer and
    // non-blank inner text. For example, `<summary></summary>` is incomplete, and a summary with
    // no footer also fails.
    if (tagList.Count > 0)
    {
      foreach (var tag in tagList)
      {
        if (tag.Footer != null &&
            !StringUtil.IsEmpty(tag.InnerText.Trim()))
          return false;
      }

      return true;
    }

    // Without any summary tag, only blank doc text counts as incomplete, so a doc holding only
    // `<remarks>x</remarks>` is complete.
    return StringUtil.IsEmpty(xmlFile.GetText().Trim());
  }

  public static DocumentRange InsertOrReplaceCommentText([NotNull] this IDocument document, [NotNull] ITreeNode declaration,
    [CanBeNull] ITreeNode commentNode, [NotNull] string newDocText, bool addSpaceBeforeComment = false)
  {
    if (commentNode == null)
    {
      var docRange = declaration.GetDocumentRange();
      var declarationStartOffset = docRange.StartOffset.Offset;
      return document.InsertCommentText(declarationStartOffset, newDocText, addSpaceBeforeComment);
    }
    
    return document.ReplaceCommentText(declaration, commentNode, newDocText, addSpaceBeforeComment);
  }

  public static DocumentRange InsertCommentText([NotNull] this IDocument document, int startOffset,
    [NotNull] string newDocText, bool addSpaceBeforeComment = false)
  {
    var setCoords = document.GetCoordsByOffset(startOffset);
    var setLineStartOffset = document.GetLineStartOffset(setCoords.Line);
    // Text between the line start and the insertion point. If it is not whitespace, the
    // declaration shares its line with earlier code, so the doc starts on a new line.
    var setCoordsPrefix = document.GetText(new TextRange(setLineStartOffset, startOffset));
    var sb = FormatDoc(newDocText, document, setCoords, 
      addSpaceBeforeComment, !StringUtil.IsWhitespace(setCoordsPrefix) , true);
    document.InsertText(startOffset, sb.ToString());
    
    // The range covers everything inserted, including any leading newline and the trailing newline
    // plus indent.
    return new DocumentRange(document, new TextRange(startOffset, startOffset + sb.Length));
  }

  public static DocumentRange ReplaceCommentText([NotNull] this IDocument document, [NotNull] ITreeNode declaration, 
    [CanBeNull] ITreeNode commentNode, [NotNull] string newDocText, bool addSpaceBeforeComment = false)
  {
    // Indentation is taken from the old comment's first line. No newlines are added around the
    // text, so code after the comment stays where it was.
    var documentRange = commentNode.GetDocumentRange();
    var docCoords = document.GetCoordsByOffset(documentRange.StartOffset.Offset);

    var docStartOffset = documentRange.StartOffset.Offset;
    
    var sb = FormatDoc(newDocText, document, docCoords, addSpaceBeforeComment);

    var oldDocRange = new DocumentRange(document, new TextRange(docStartOffset, documentRange.EndOffset.Offset));
    document.ReplaceText(oldDocRange, sb.ToString());

    return new DocumentRange(document, new TextRange(docStartOffset, docStartOffset + sb.Length));
  }

  private static StringBuilder FormatDoc(string docText, IDocument document, DocumentCoords coords, 
    bool addSpaceBeforeComment = false, bool startNewline = false, bool endNewLine = false)
  {
    // Every line after the first gets this indent, because the first line is written at the
    // insertion point, which is already past the indent. With indent "    " and docText "///
    // a\n/// b" the result is "/// a\n    /// b".
    var prefix = document.GetLineIndent(coords.Line);
    
    var sb = new StringBuilder();
    
    if (startNewline)
    {
      sb.Append("\n");
    }
    
    var lines = docText.SplitByNewLine(int.MaxValue);
    for (var i = 0; i < lines.Length; i++)
    {
      if (i != 0)
      {
        sb.Append(prefix);
        if (addSpaceBeforeComment)
          sb.Append(' ');
      }
      
      // Each line is trimmed and lines are joined with "\n".
      sb.Append(lines[i].Trim());
      if (i != lines.Length - 1)
      {
        sb.Append("\n");
      }
    }
    
    // Used on insert so the declaration resumes on its own line at the same indent.
    if (endNewLine)
    {
      sb.Append("\n");
      sb.Append(prefix);
    }

    return sb;
  }
}
