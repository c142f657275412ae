/*
 * Builds the per-check data that the spelling and grammar daemon uses from extracted text. Grammar
 * data keeps the whole span of the given nodes and classifies each text piece as checked, padding
 * or ignored, with ranges relative to the first node. Orthography data walks words longer than
 * three characters in document order and assigns each one to the node that contains it. Identifier
 * data parses a name under its naming policy and maps the words of its inner elements back into
 * the identifier's range.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JetBrains.Application.Parts;
using JetBrains.DocumentModel;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Util.Ranges;
using JetBrains.MelbeTra.Features.ReSpeller.Analyzers;
using JetBrains.MelbeTra.Features.ReSpeller.Analyzers.HighlightingGenerators;
using JetBrains.MelbeTra.Features.ReSpeller.Daemon;
using JetBrains.MelbeTra.Features.ReSpeller.SpellEngine;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.Naming;
using JetBrains.MelbeTra.Psi.Naming.Elements;
using JetBrains.MelbeTra.Psi.Naming.Settings;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ReSpeller.Daemon;

[SolutionComponent(Instantiation.DemandAnyThreadUnsafe)]
public partial class RiderSpellingAndGrammarDataBuilder(INamingPolicyCache namingPolicyCache) : ISpellingAndGrammarDataBuilder
{
  /// <summary>
  /// Returns null when the text has no pieces. Otherwise treeNodes must be non-empty and in
  /// document order: First and Last give the span, and First throws on an empty collection.
  /// </summary>
  public IGrammarCheckerData? BuildGrammarCheckerData(IFile file, IReadOnlyCollection<ITreeNode> treeNodes,
    SparseTextToCheck textToCheck, CheckingContext checkingContext)
  {
    var (text, ranges) = textToCheck.GetTextWithRanges();
    if (ranges.Count == 0)
      return null;
    var firstOffset = treeNodes.First().GetDocumentStartOffset();
    var lastOffset = treeNodes.Last().GetDocumentEndOffset();
    // Example: nodes at 100..120 and 125..140 give a whole range of 100..140, which includes the
    // gap between them.
    var wholeRange = new DocumentRange(firstOffset, lastOffset);

    return new RiderGrammarCheckerData(treeNodes, ranges.Select(x =>
    {
      var rangeType = GetRangeType(text, x);
      // A valid piece is shifted relative to the first node: document 110..115 with the first node
      // at 100 becomes 10..15. A piece with no valid document range gets a null text range.
      RdTextRange? textRange = x.DocumentRange.IsValid()
        ? (x.DocumentRange.Shift(-firstOffset.Offset).TextRange).ToRdTextRange()
        : null;
      return new GrammarCheckerTextRange(rangeType, textRange);
    }).ToArray(), checkingContext, wholeRange);
  }

  /// <summary>
  /// The tests run in this order: explicitly ignored pieces, then pieces with no document position
  /// (padding), then pieces starting past the end of the text (ignored). If document and text
  /// lengths differ, for example document length 2 against text length 1, the piece is padding when
  /// its first text character is whitespace and ignored otherwise. Only pieces whose lengths match
  /// are grammar checked.
  /// </summary>
  private GrammarCheckerRangeType GetRangeType(string text, SparseTextToCheck.GrammarCheckerTextRange range)
  {
    if (range.Ignored)
      return GrammarCheckerRangeType.Ignore;
    if (!range.DocumentRange.IsValid())
      return GrammarCheckerRangeType.Padding;
    // Keeps the text lookup below in bounds, since it indexes the same start offset.
    if (range.RangeInText.StartOffset >= text.Length)
      return GrammarCheckerRangeType.Ignore;
    if (range.DocumentRange.Length != range.RangeInText.Length)
    {
      if (char.IsWhiteSpace(text[range.RangeInText.StartOffset]))
        return GrammarCheckerRangeType.Padding;
      return GrammarCheckerRangeType.Ignore;
    }

    return GrammarCheckerRangeType.UseForGrammarCheck;
  }


  /// <summary>
  /// Returns an empty collection when there are no nodes. Nodes and words must both ascend in
  /// document order, because the node cursor only ever moves forward.
  /// </summary>
  public IReadOnlyCollection<ISpellCheckerData> BuildOrthographyCheckerData(IFile file, IReadOnlyCollection<ITreeNode> treeNodes, SparseTextToCheck textToCheck, CheckingContext checkingContext)
  {
    if (treeNodes.Count == 0)
      return EmptyList<ISpellCheckerData>.Collection;

    var result = new List<ISpellCheckerData>();
    var nodeIdx = 0;
    var currentNode = treeNodes.ElementAt(nodeIdx);
    var nodeWordRanges = new List<RdTextRange>();
    // Flushes the current node's words only when there are some, so nodes without words produce no
    // data. It then advances; currentNode becomes null after the last node.
    void MoveToNextNode()
    {
      if (nodeWordRanges.Count > 0)
        result.Add(new RiderSpellCheckerData(nodeWordRanges, currentNode!, checkingContext));
      nodeIdx++;
      nodeWordRanges = new List<RdTextRange>();
      currentNode = nodeIdx >= treeNodes.Count ? null : treeNodes.ElementAt(nodeIdx);
    }

    foreach (var wordPart in TextSplitter.SplitToWords(textToCheck.ToString()))
    {
      // Skips parts that are not words, and words of three characters or fewer: "the" is dropped
      // and "word" is kept.
      if (wordPart.Type != TextPartType.Word || wordPart.Text.Length <= 3) continue;

      var originalRanges = GetOriginalRanges(textToCheck, wordPart.Start, wordPart.End);

      // A word that maps back to no document range, or to several, has no single position to mark,
      // so it is skipped.
      if (originalRanges.Length != 1) continue;

      var originalRange = originalRanges[0];
      // The comparison is strict, so a node whose end equals the word's start stays current.
      while (currentNode != null && currentNode.GetDocumentRange().EndOffset < originalRange.StartOffset)
        MoveToNextNode();

      // Once every node has been passed, no later word can belong to one, so the walk stops.
      if (currentNode == null)
        break;

      DocumentRange wordRange = originalRange.Shift(-currentNode.GetDocumentStartOffset().Offset);

      // Words not wholly inside the node are dropped rather than clipped. With a node at 100..120,
      // a word at 105..110 is stored as 5..10, and a word at 118..124 is discarded.
      if (currentNode.GetDocumentRange().Contains(originalRange))
        nodeWordRanges.Add(new RdTextRange(wordRange.StartOffset.Offset, wordRange.EndOffset.Offset));
    }

    // Flushes the words gathered for the last node, which the loop itself never flushes.
    MoveToNextNode();
    return result;
  }


  /// <summary>
  /// Always returns exactly one item for the identifier node, even when no word qualifies and its
  /// word list is empty.
  /// </summary>
  public IReadOnlyCollection<ISpellCheckerData> BuildIdentifierCheckerData(DocumentRange elementRange,
    ITreeNode identifierNode, IDeclaredElement? declaredElement, string qualifiedName)
  {
    var namingManager = identifierNode.GetPsiServices().Naming;
    var languageType = identifierNode.GetKnownLanguage();
    var sourceFile = identifierNode.GetSourceFile();
    var namingPolicyProvider = namingPolicyCache.Get(languageType, sourceFile);
    // Without a declared element, the policy for all named element kinds is used.
    var namingPolicy = declaredElement == null
      ? namingPolicyProvider.GetPolicy(NamedElementKinds.All)
      : namingPolicyProvider.GetPolicy(declaredElement);

    var parsedName = namingManager.Parsing.Parse(qualifiedName, namingPolicy.NamingRule, namingPolicyProvider);
    // Only the inner elements are joined, which leaves out the name prefix. The prefix length is
    // added back when each word is mapped to the document.
    var elementText = new StringBuilder(qualifiedName.Length);
    foreach (var innerNameElement in parsedName.InnerElements)
    {
      elementText.Append(innerNameElement.Text);
    }

    var words = TextSplitter.Split(elementText.ToString());
    var identifierText = parsedName.NamePrefix.Text;
    var nodeWordRanges = new List<RdTextRange>();
    foreach (var wordPart in words)
    {
      if (wordPart.Type != TextPartType.Word || wordPart.Text.Length <= 3) continue;
      var refinedRange = GetPartRange(elementRange, wordPart, identifierText.Length);
      // Example: the element and node both start at 200 and the prefix is "_". A word part 0..3
      // maps through GetPartRange to 201..205, and is stored here as 1..5.
      nodeWordRanges.Add(new RdTextRange(refinedRange.StartOffset - identifierNode.GetDocumentStartOffset(),
        refinedRange.EndOffset - identifierNode.GetDocumentStartOffset()));
    }

    return new[]
    {
      new RiderSpellCheckerData(nodeWordRanges, identifierNode, CheckingContext.IDENTIFIER)
    };
  }

  /// <summary>
  /// part.End is treated as inclusive, hence the +1. A range that is not normalized gives
  /// InvalidRange.
  /// </summary>
  private static DocumentRange GetPartRange(DocumentRange sourceRange, TextPart part, int prefixLength = 0)
  {
    var offset = sourceRange.StartOffset.Offset + prefixLength;
    var range = new TextRange(offset + part.Start, offset + part.End + 1);
    return range.IsNormalized
      ? new DocumentRange(sourceRange.Document, range)
      : DocumentRange.InvalidRange;
  }
}
