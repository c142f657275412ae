/*
 * Computes indent guides for one C# file in a single pass over its tokens. Brace pairs, multi-line
 * raw strings and multi-line raw interpolated strings are turned into pairs of ranges. Each pair
 * goes to a matching-brace consumer that works over the whole document. The highlightings
 * collected by that consumer are handed to the committer as one result once the pass ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Daemon;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CodeStyle;
using JetBrains.MelbeTra.Psi.Impl.CodeStyle;
using JetBrains.MelbeTra.Psi.CSharp.Parsing;
using JetBrains.MelbeTra.Psi.CSharp.Tree;
using JetBrains.MelbeTra.Psi.DataContext;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.IndentGuides
{
  /// <summary>
  /// Finds the brace pairs and the multi-line raw strings of one file and commits an indent guide for
  /// each that the matching-brace consumer accepts.
  /// </summary>
  internal sealed class RiderIndentGuideStageProcess : IDaemonStageProcessWithPsiFile
  {
    [NotNull] private readonly IDocument myDocument;
    [NotNull] private readonly IPsiSourceFile mySourceFile;
    [NotNull] private readonly ICodeFormatter myCodeFormatter;

    public RiderIndentGuideStageProcess([NotNull] IDocument document, [NotNull] IPsiSourceFile sourceFile, [NotNull] IFile file,
      [NotNull] ICodeFormatter codeFormatter, [NotNull] IDaemonProcess process)
    {
      myDocument = document;
      mySourceFile = sourceFile;
      myCodeFormatter = codeFormatter;
      File = file;
      DaemonProcess = process;
    }

    public IFile File { get; }
    public IDaemonProcess DaemonProcess { get; }

    public void Execute(Action<DaemonStageResult> committer)
    {
      var highlightings = new DefaultHighlightingConsumer(mySourceFile);
      // The consumer receives the PSI file and the formatter's whitespace checker alongside the
      // highlighting sink it fills.
      var braces = new RiderMatchingBraceForIndentGuideHighlightingsConsumer(new WholeDocumentView(myDocument), highlightings, File,
        myCodeFormatter.WhitespaceChecker);

      // Pairs each closing brace with the nearest unmatched opening one, so inner pairs are
      // consumed before outer ones. A closing brace with no open one is ignored, and opening
      // braces left on the stack at the end get no guide.
      var openBraces = new Stack<ITokenNode>();
      foreach (var token in File.Tokens())
      {
        var tokenType = token.GetTokenType();
        if (tokenType == CSharpTokenType.LBRACE)
          openBraces.Push(token);
        else if (tokenType == CSharpTokenType.RBRACE && openBraces.Count > 0)
          braces.ConsumeMatchingBraces(openBraces.Pop().GetDocumentRange(), token.GetDocumentRange());
        else if (tokenType == CSharpTokenType.MULTI_LINE_RAW_STRING_LITERAL)
          ConsumeRawString(braces, token.GetDocumentRange(), token.GetDocumentRange());
        else if (tokenType == CSharpTokenType.INTERPOLATED_STRING_RAW_MULTI_LINE_START && token.Parent is IInterpolatedStringExpression expression && expression.Literals.Count > 0)
          ConsumeRawString(braces, token.GetDocumentRange(), expression.Literals.Last().GetDocumentRange());
      }

      // Committed once, after every token is seen, so the result holds all guides of the file.
      committer(new DaemonStageResult(highlightings.Highlightings));
    }

    /// <summary>
    /// A raw string's "braces" are its first and its last character.
    /// </summary>
    private static void ConsumeRawString(RiderMatchingBraceForIndentGuideHighlightingsConsumer braces, DocumentRange start, DocumentRange end)
    {
      // An invalid range or an empty end range has no character to mark, so nothing is consumed.
      if (!start.IsValid() || !end.IsValid() || end.Length == 0) return;
      // For a raw string covering offsets 10 to 40, the consumed pair is [10,11) and [39,40).
      braces.ConsumeMatchingBraces(new DocumentRange(start.Document, new TextRange(start.TextRange.StartOffset, start.TextRange.StartOffset + 1)),
        new DocumentRange(end.Document, new TextRange(end.TextRange.EndOffset - 1, end.TextRange.EndOffset)));
    }

    private sealed class WholeDocumentView : IPsiDocumentRangeView
    {
      /// <summary>
      /// The view covers offsets 0 to the document's text length, so no guide is limited to a
      /// visible part.
      /// </summary>
      public WholeDocumentView(IDocument document) { DocumentRange = new DocumentRange(document, new TextRange(0, document.GetText().Length)); }
      public DocumentRange DocumentRange { get; }
    }
  }
}
