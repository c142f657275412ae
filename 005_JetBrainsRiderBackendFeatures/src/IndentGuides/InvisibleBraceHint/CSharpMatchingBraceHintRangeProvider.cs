/*
 * Computes, for C#, the document range of an invisible brace hint. GetHintRange passes a
 * left-brace node to the base creator's GetHint. The overrides here supply that creator's steps:
 * building a range with MatchingBraceUtil.PrepareRange, merging partial results and checking
 * validity.
 */
using JetBrains.MelbeTra.Daemon.CSharp.ContextHighlighters;
using JetBrains.MelbeTra.Feature.Services.MatchingBrace;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.DocumentModel;

namespace JetBrains.Rider.Backend.Features.IndentGuides.InvisibleBraceHint;

[Language(typeof(CSharpLanguage))]
public sealed class CSharpMatchingBraceHintRangeProvider : CSharpMatchingBraceHintCreatorBase<DocumentRange, IDocument>,
  IRiderInvisibleBraceHintRangeProvider
{
  /// <summary>
  /// The state is the document, and addStopperStyle has no effect on the range.
  /// </summary>
  protected override DocumentRange CreateHint(IDocument state, ITreeNode construct, ITreeNode stopperNode, bool addStopperStyle)
  {
    return MatchingBraceUtil.PrepareRange(state, construct, stopperNode);
  }

  public DocumentRange GetHintRange(IDocument document, ITreeNode lBraceNode)
  {
    return base.GetHint(document, lBraceNode);
  }

  protected override DocumentRange MergeIntermediateResults(DocumentRange first, DocumentRange second)
  {
    // first can never be a valid document range with a length of 0, second will always be longer
    return second;
  }

  /// <summary>
  /// Any result whose DocumentRange is not valid is rejected.
  /// </summary>
  protected override bool IsValid(DocumentRange result)
  {
    return result.IsValid();
  }
}
