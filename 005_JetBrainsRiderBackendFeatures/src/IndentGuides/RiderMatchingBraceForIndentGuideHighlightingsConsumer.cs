/*
 * Turns matched brace pairs into indent guides. For each pair the base consumer reports,
 * HighlightMatchedBraces drops pairs without enough lines between them, finds the token at the
 * left brace and computes its indentation level. It then emits a RiderIndentGuideHighlighting that
 * covers both braces. The level usually comes from the formatter's indent for the token's line,
 * but multi-line raw strings measure the whitespace before their closing quotes instead. A level
 * of zero or below suppresses the guide.
 */
using JetBrains.Annotations;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Daemon.CaretDependentFeatures;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi.CSharp.Parsing;
using JetBrains.MelbeTra.Psi.CSharp.Tree;
using JetBrains.MelbeTra.Psi.DataContext;
using JetBrains.MelbeTra.Psi.Impl.CodeStyle;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Util;
using JetBrains.Util.dataStructures.TypedIntrinsics;
// MelbeTra disable InconsistentNaming

namespace JetBrains.Rider.Backend.Features.IndentGuides
{
  public sealed class RiderMatchingBraceForIndentGuideHighlightingsConsumer : MatchingHighlightingsConsumer
  {
    [NotNull]
    private IHighlightingConsumer Consumer { get; }

    [NotNull]
    private IWhitespaceChecker WhitespaceChecker { get; }

    [NotNull]
    private IFile File { get; }

    public RiderMatchingBraceForIndentGuideHighlightingsConsumer([NotNull] IPsiDocumentRangeView psiDocumentRangeView,
      [NotNull] IHighlightingConsumer consumer, [NotNull] IFile file, [NotNull] IWhitespaceChecker whitespaceChecker)
      : base(psiDocumentRangeView)
    {
      Consumer = consumer;
      File = file;
      WhitespaceChecker = whitespaceChecker;
    }
    protected override void HighlightMatchedBraces(DocumentRange leftBraceRange, DocumentRange rightBraceRange, bool singleCharRange)
    {
      if (!HaveLineBetween(leftBraceRange.StartOffset, rightBraceRange.EndOffset))
      {
        return;
      }

      // The token found may be a raw string token rather than a brace, and CalcIndentationLevel
      // branches on its type.
      var leftBrace = File.FindTokenAt(leftBraceRange.StartOffset) as ITokenNode;
      if (leftBrace == null)
      {
        return;
      }

      var indentationLevel = CalcIndentationLevel(leftBrace);
      // Zero, or the -1 from a raw string whose closing line holds other text, leaves the pair
      // with no guide.
      if (indentationLevel <= 0)
      {
        return;
      }

      var range = new DocumentRange(leftBraceRange.StartOffset, rightBraceRange.EndOffset);
      Consumer.AddHighlighting(new RiderIndentGuideHighlighting(indentationLevel, range, leftBrace));
    }
    private static bool HaveLineBetween (DocumentOffset start, DocumentOffset end)
    {
      var document = start.Document;
      Int32<DocLine> startCoords = document.GetCoordsByOffset(start.Offset).Line;
      Int32<DocLine> endCoords = document.GetCoordsByOffset(end.Offset).Line;
      // The line difference must exceed Int32<DocLine>.I; being positive is not enough.
      return endCoords - startCoords > Int32<DocLine>.I;
    }
    private int CalcIndentationLevel(ITokenNode startToken)
    {
      var tokentype = startToken.GetTokenType();

      if (tokentype == CSharpTokenType.MULTI_LINE_RAW_STRING_LITERAL)
      {
        return GetMultiLineRawStringLiteralIndentationLevel(startToken);
      }

      if (tokentype == CSharpTokenType.INTERPOLATED_STRING_RAW_MULTI_LINE_START)
      {
        return GetMultiLineRawInterpolatedStringIndentationLevel(startToken);
      }

      // The level is the character length of the formatter's indent string for the token's line.
      return FormatterImplHelper.CalcLineIndent(startToken, WhitespaceChecker, skipMixedLines: false, wrapIndentsSupport: true).Length;
    }

    private static int GetMultiLineRawStringLiteralIndentationLevel(ITokenNode token)
    {
      string text = token.GetText();

      int quoteCount = GetStartingCharacterCount('"', text);
      
      // With fewer than three leading quotes the token is not a raw literal delimiter, so no guide
      // is drawn.
      if (quoteCount < 3)
      {
        return 0;
      }

      int endingQuotes = GetEndingCharCount('"', text);
      
      // The closing quotes must match the opening count. Example: for three quotes, a newline,
      // four spaces and three quotes, both counts are 3 and the level is 4.
      if (endingQuotes != quoteCount)
      {
        return 0;
      }

      return GetIndentationLevel(text, endingQuotes);
    }

    private static int GetMultiLineRawInterpolatedStringIndentationLevel(ITokenNode startToken)
    {
      // The last literal of the parent expression is taken as the closing segment.
      if (startToken.Parent is not IInterpolatedStringExpression literalExpression)
      {
        return 0;
      }

      var endToken = literalExpression.Literals.Last();
      
      if (endToken.GetTokenType() != CSharpTokenType.INTERPOLATED_STRING_RAW_END)
      {
        return 0;
      }
      
      string startText = startToken.GetText();
      string endText = endToken.GetText();

      int dollarCount = GetStartingCharacterCount('$', startText);
      // Quotes are counted after the dollar signs, so two dollars followed by three quotes gives
      // dollarCount 2 and quotesCount 3.
      int quotesCount = GetStartingCharacterCount('"', startText, dollarCount);

      if (quotesCount < 3)
      {
        return 0;
      }

      int endingQuoteCount = GetEndingCharCount('"', endText);
      
      if (endingQuoteCount != quotesCount)
      {
        return 0;
      }

      // Whitespace is measured on the end segment, whose text ends with the closing quotes.
      return GetIndentationLevel(endText, endingQuoteCount);
    }

    private static int GetStartingCharacterCount(char ch, string text, int startOffset = 0)
    {
      int count = 0;
      // Returns 0 if startOffset is at or past the end, or if the first character differs.
      for (int i = startOffset; i < text.Length; i++)
      {
        if (text[i] != ch)
        {
          break;
        }
        
        count++;
      }

      return count;
    }

    private static int GetEndingCharCount(char ch, string text)
    {
      int count = 0;
      for (int i = text.Length - 1; i >= 0; i--)
      {
        if (text[i] != ch)
        {
          break;
        }
        
        count++;
      }

      return count;
    }
    
    /// <summary>
    /// Walks backwards from just before the closing quotes and counts whitespace until it meets a
    /// newline. Any other character gives -1, and reaching the start of the text returns the count
    /// so far.
    /// </summary>
    private static int GetIndentationLevel(string text, int quoteCount)
    {
      int indentation = 0;
      
      // every non-empty string literal contains a new line on its start and end
      for (int i = text.Length - quoteCount - 1; i >= 0; i--)
      {
        // Whitespace is tested before newline, so a character that passes both tests counts as
        // indentation.
        if (CSharpLexer.IsWhitespace(text[i]))
        {
          indentation++;
        }
        else if (CSharpLexer.IsNewLine(text[i]))
        {
          break;
        }
        else
        {
          indentation = -1;
          break;
        }
      }

      return indentation;
    }
  }
}
