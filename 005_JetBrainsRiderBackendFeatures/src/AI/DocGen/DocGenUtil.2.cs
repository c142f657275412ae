/*
 * Provides extension helpers for doc comments: one judges whether an XML doc is incomplete, and
 * the others insert or replace comment text in a document and return the range they wrote. Insert
 * and replace both format text through FormatDoc. FormatDoc trims each line and re-indents every
 * line after the first to the indentation of the line where the comment starts.
 */
using System;
using System.Text;
using JetBrains.Annotations;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Psi.Xml.Tree;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.AI.DocGen
{
    public static class DocGenUtil
    {
        public static bool IsIncompleteDoc([NotNull] this IXmlFile xmlFile)
        {
            // Only top-level inner tags named exactly "summary" are collected.
            var summaryTagList = xmlFile.InnerTags.ToListWhere(tag => tag.GetFullTagName() == "summary");
            if (summaryTagList.Count > 0)
            {
                foreach (var summaryTag in summaryTagList)
                {
                    // A doc is complete as soon as any summary is closed and has non-blank text.
                    // "<summary>Adds x</summary>" is complete, while "<summary></summary>" and an
                    // unclosed "<summary>text" are not.
                    if (summaryTag.Footer != null && !StringUtil.IsEmpty(summaryTag.InnerText.Trim()))
                        return false;
                }

                return true;
            }

            // Without a summary tag the doc counts as incomplete only when its whole text is
            // blank, so a doc holding only a param tag is complete.
            return StringUtil.IsEmpty(xmlFile.GetText().Trim());
        }

        public static DocumentRange InsertOrReplaceCommentText([NotNull] this IDocument document, [NotNull] ITreeNode declaration, [CanBeNull] ITreeNode commentNode, [NotNull] string newDocText, bool addSpaceBeforeComment = false)
        {
            // With no existing comment, the text is inserted at the start of the declaration.
            if (commentNode == null)
            {
                var decRange = declaration.GetDocumentRange();
                var start = decRange.StartOffset.Offset;
                return document.InsertCommentText(start, newDocText, addSpaceBeforeComment);
            }

            return document.ReplaceCommentText(declaration, commentNode, newDocText, addSpaceBeforeComment);
        }

        public static DocumentRange InsertCommentText([NotNull] this IDocument document, int startOffset, [NotNull] string newDocText, bool addSpaceBeforeComment = false)
        {
            var docCoords = document.GetCoordsByOffset(startOffset);
            var lineStartOffset = document.GetLineStartOffset(docCoords.Line);
            // This takes the text between the start of the line and the insert point. If it is not
            // whitespace, the declaration does not begin its line, so FormatDoc starts with a
            // newline.
            var prevText = document.GetText(new TextRange(lineStartOffset, startOffset));
            var stringBuilder = FormatDoc(newDocText, document, docCoords, addSpaceBeforeComment, !prevText.IsWhitespace(), true);
            document.InsertText(startOffset, stringBuilder.ToString());
            // The returned range covers the whole inserted text, including any leading newline and
            // the trailing newline and indent.
            return new DocumentRange(document, new TextRange(startOffset, startOffset + stringBuilder.Length));
        }

        public static DocumentRange ReplaceCommentText([NotNull] this IDocument document, [NotNull] ITreeNode declaration,
            [CanBeNull] ITreeNode commentNode, [NotNull] string newDocText, bool addSpaceBeforeComment = false)
        {
            var commentDocumentRange = commentNode.GetDocumentRange();
            var docCoords = document.GetCoordsByOffset(commentDocumentRange.StartOffset.Offset);
            var startOffset = commentDocumentRange.StartOffset.Offset;
            // No extra newlines are added because the new text takes the old comment's place.
            var stringBuilder = FormatDoc(newDocText, document, docCoords, addSpaceBeforeComment);

            var docCommentRange = new DocumentRange(document, new TextRange(startOffset, commentDocumentRange.EndOffset.Offset));
            document.ReplaceText(docCommentRange, stringBuilder.ToString());

            return new DocumentRange(document, new TextRange(startOffset, startOffset + stringBuilder.Length));
        }

        private static StringBuilder FormatDoc(string docText, IDocument document, DocumentCoords coords, bool addSpaceBeforeComment = false, bool startNewline = false, bool endNewLine = false)
        {
            // The indentation of the comment's starting line is reused for every following line.
            var indent = document.GetLineIndent(coords.Line);
            var s = new StringBuilder();
            if (startNewline)
                s.Append("\n");

            var splitByNewLine = docText.SplitByNewLine(int.MaxValue, StringSplitOptions.None);
            for (var i = 0; i < splitByNewLine.Length; i++)
            {
                if (i != 0)
                {
                    s.Append(indent);
                    if (addSpaceBeforeComment)
                        s.Append(' ');
                }

                // Each line is trimmed first, so the indentation of "/// a\n   /// b" under indent
                // "    " becomes "/// a\n    /// b".
                s.Append(splitByNewLine[i].Trim());

                // Lines are joined with "\n" and no newline follows the last one.
                if (i != splitByNewLine.Length - 1)
                    s.Append("\n");
            }

            // The trailing newline and indent restore the declaration's own indentation after the
            // inserted comment.
            if (endNewLine)
            {
                s.Append("\n");
                s.Append(indent);
            }

            return s;
        }
    }
}
