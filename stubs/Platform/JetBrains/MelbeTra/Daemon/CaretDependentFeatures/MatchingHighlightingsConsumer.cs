// Stand-in for the vendor platform's MatchingHighlightingsConsumer: takes pairs of matching braces
// found in a range of a document and highlights them (a brace of one character or more).
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi.DataContext;

namespace JetBrains.MelbeTra.Daemon.CaretDependentFeatures
{
  public abstract class MatchingHighlightingsConsumer
  {
    protected MatchingHighlightingsConsumer(IPsiDocumentRangeView psiDocumentRangeView) { PsiDocumentRangeView = psiDocumentRangeView; }

    protected IPsiDocumentRangeView PsiDocumentRangeView { get; }

    /// <summary>Takes a pair of matching braces.</summary>
    public void ConsumeMatchingBraces(DocumentRange leftBraceRange, DocumentRange rightBraceRange) =>
      HighlightMatchedBraces(leftBraceRange, rightBraceRange, leftBraceRange.Length == 1 && rightBraceRange.Length == 1);

    protected abstract void HighlightMatchedBraces(DocumentRange leftBraceRange, DocumentRange rightBraceRange, bool singleCharRange);
  }
}
