// Stand-in for the vendor platform's FormatterImplHelper: the indent of the line that a token
// starts, from the whitespace before it on its line.
using System.Text;
using JetBrains.MelbeTra.Psi.CodeStyle;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.Impl.CodeStyle
{
  public static class FormatterImplHelper
  {
    public static string CalcLineIndent(ITreeNode node, IWhitespaceChecker whitespaceChecker, bool skipMixedLines, bool wrapIndentsSupport)
    {
      var range = node.GetDocumentRange();
      if (!range.IsValid()) return "";
      var text = range.Document.GetText();
      var lineStart = range.TextRange.StartOffset;
      while (lineStart > 0 && text[lineStart - 1] != '\n' && text[lineStart - 1] != '\r') lineStart--;
      var indent = new StringBuilder();
      for (var i = lineStart; i < range.TextRange.StartOffset && (text[i] == ' ' || text[i] == '\t'); i++) indent.Append(text[i]);
      return indent.ToString();
    }
  }
}
