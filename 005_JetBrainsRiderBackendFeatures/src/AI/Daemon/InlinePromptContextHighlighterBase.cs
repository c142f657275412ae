/*
 * Highlights a natural-language prompt typed on the caret's line. When the caret is a bare
 * position, the tokens of that line are gathered in document order around the token left of the
 * caret. The highlight runs from the first unresolved token whose text is a listed starting word
 * to the end of the line's last non-whitespace token. Subclasses supply the token lookup at the
 * caret and the unresolved test.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Daemon.CaretDependentFeatures;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.DataContext;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.AI.Daemon;

public abstract class InlinePromptContextHighlighterBase : ContextHighlighterBase
{
  /// <summary>
  /// Lookup uses the set's default comparer, so matching is exact and case-sensitive: "fix"
  /// matches, but "Fix" or "fixes" does not.
  /// </summary>
  protected readonly HashSet<string> MyStartingWords = new()
  {
    "add",
    "adjust",
    "allow",
    "append",
    "assert",
    "await",
    "break",
    "build",
    "calculate",
    "can",
    "change",
    "check",
    "choose",
    "clear",
    "collect",
    "compute",
    "concat",
    "convert",
    "could",
    "create",
    "cut",
    "debug",
    "declare",
    "delete",
    "describe",
    "document",
    "downgrade",
    "drop",
    "enable",
    "enhance",
    "eval",
    "evaluate",
    "extract",
    "filter",
    "find",
    "fix",
    "format",
    "generate",
    "get",
    "give",
    "go",
    "handle",
    "hide",
    "implement",
    "import",
    "improve",
    "include",
    "introduce",
    "invoke",
    "iterate",
    "join",
    "list",
    "log",
    "make",
    "map",
    "match",
    "merge",
    "modify",
    "move",
    "open",
    "optimize",
    "permit",
    "please",
    "print",
    "process",
    "provide",
    "push",
    "query",
    "raise",
    "read",
    "recover",
    "reduce",
    "refactor",
    "remove",
    "rename",
    "replace",
    "require",
    "restore",
    "restructure",
    "rewrite",
    "run",
    "search",
    "select",
    "set",
    "shift",
    "show",
    "simplify",
    "sort",
    "specify",
    "split",
    "start",
    "suggest",
    "surround",
    "switch",
    "test",
    "toggle",
    "trace",
    "transform",
    "translate",
    "trim",
    "try",
    "unset",
    "unwrap",
    "update",
    "upgrade",
    "wait",
    "wrap",
    "write"
  };

  /// <summary>
  /// Must return the tokens at the caret; CollectHighlightings gives up unless the result is
  /// non-empty and sits at a single offset.
  /// </summary>
  protected abstract PsiTokensAtRange FindPivotToken(IPsiDocumentRangeView psiDocumentRangeView);
  /// <summary>
  /// A starting word can open the prompt only when this returns true for its token.
  /// </summary>
  protected abstract bool IsTokenUnresolved(ITokenNode tokenNode);
  protected override void CollectHighlightings([NotNull] IPsiDocumentRangeView psiDocumentRangeView,
    [NotNull] HighlightingsConsumer consumer)
  {
    var mainRange = psiDocumentRangeView.DocumentRangeFromMainDocument;
    // Only a valid, zero-length main-document range produces a highlight, so any selection
    // suppresses it.
    if (!ShouldHighlightForMainRange(mainRange))
      return;

    var lineDocumentRange = GetLineDocumentRange(mainRange);
    var pivotToken = FindPivotToken(psiDocumentRangeView);
    if (IsInvalidPivotToken(pivotToken))
      return;

    // The token left of the caret anchors the line scan; without one, nothing is highlighted.
    var traversalStartInfo = pivotToken.AtStart;
    if (traversalStartInfo.LeftToken == null)
      return;

    // Example: on the line "    fix parsing here" with "fix" unresolved, start is the offset of
    // "fix" and end is just after "here", leaving the leading spaces out; with no starting word,
    // start stays invalid and nothing is emitted.
    var lineTokens = ExtractLineTokens(traversalStartInfo, lineDocumentRange);
    var startOffset = FindStartOffset(lineTokens);
    var endOffset = FindEndOffset(lineTokens);

    if (IsValidHighlighterOffsets(startOffset, endOffset))
      consumer.ConsumeHighlighting(RiderInlinePromptHighlighting.ID,
        new DocumentRange(ref startOffset, ref endOffset));
  }

  private bool ShouldHighlightForMainRange(DocumentRange mainRange)
  {
    return mainRange.IsValid() && mainRange.Length == 0;
  }

  private DocumentRange GetLineDocumentRange(DocumentRange mainRange)
  {
    var coords = mainRange.StartOffset.ToDocumentCoords();
    return mainRange.Document.GetLineDocumentRange(coords.Line);
  }

  private bool IsInvalidPivotToken(PsiTokensAtRange pivotToken)
  {
    return pivotToken.IsEmpty || !pivotToken.IsAtSingleOffset;
  }

  private LocalList<ITokenNode> ExtractLineTokens(PsiTokensAtOffset startToken, DocumentRange lineDocumentRange)
  {
    LocalList<ITokenNode> lineTokens = new();
    var pivotLeftToken = startToken.LeftToken;
    if (pivotLeftToken == null)
      return lineTokens;

    AddTokens(lineDocumentRange, pivotLeftToken, ref lineTokens);
    return lineTokens;
  }


  private void AddTokens(DocumentRange lineDocumentRange, ITokenNode token, ref LocalList<ITokenNode> lineTokens)
  {
    AddPreviousTokens(lineDocumentRange, token, ref lineTokens);
    // The backward walk collects the pivot and its predecessors nearest first; reversing puts them
    // in document order before the following tokens are appended.
    lineTokens.Reverse();
    AddNextTokens(lineDocumentRange, token, ref lineTokens);
  }

  private void AddPreviousTokens(DocumentRange lineDocumentRange, ITokenNode pivotLeftToken,
    ref LocalList<ITokenNode> lineTokens)
  {
    // Stops at the first token without a valid offset or one that begins before the line start, so
    // only tokens starting on this line are kept.
    foreach (var prevToken in pivotLeftToken.SelfAndPrevTokens())
    {
      var tokenStart = prevToken.GetDocumentStartOffset();
      if (!tokenStart.IsValid())
        break;

      if (tokenStart < lineDocumentRange.StartOffset)
        return;

      lineTokens.Add(prevToken);
    }
  }

  private void AddNextTokens(DocumentRange lineDocumentRange, ITokenNode pivotLeftToken,
    ref LocalList<ITokenNode> lineTokens)
  {
    // Tokens after the pivot are kept while they end no later than the line end, so a token
    // running onto the next line ends the scan.
    foreach (var nextToken in pivotLeftToken.NextTokens())
    {
      var curEnd = nextToken.GetDocumentEndOffset();
      if (!curEnd.IsValid())
        break;

      if (curEnd > lineDocumentRange.EndOffset)
        return;

      lineTokens.Add(nextToken);
    }
  }

  private bool IsValidHighlighterOffsets(DocumentOffset startOffset, DocumentOffset endOffset)
  {
    return startOffset != DocumentOffset.InvalidOffset && endOffset != DocumentOffset.InvalidOffset &&
           startOffset < endOffset;
  }

  protected DocumentOffset FindStartOffset(LocalList<ITokenNode> tokens)
  {
    // Takes the first match in document order, so on "get sort list", with all three unresolved,
    // the highlight begins at "get".
    foreach (var token in tokens)
      if (!token.IsWhitespaceToken() && IsTokenUnresolved(token) && MyStartingWords.Contains(token.GetText()))
        return token.GetDocumentStartOffset();
    return DocumentOffset.InvalidOffset;
  }

  protected DocumentOffset FindEndOffset(LocalList<ITokenNode> lineTokens)
  {
    // Reversing lets the loop find the last non-whitespace token by scanning back from the line
    // end, which keeps trailing whitespace out of the range.
    lineTokens.Reverse();

    foreach (var token in lineTokens)
      if (!token.IsWhitespaceToken())
        return token.GetDocumentEndOffset();

    return DocumentOffset.InvalidOffset;
  }
}
