/*
 * Maps ranges one to one between tree offsets and a single document's offsets, clamping every
 * offset so it never goes past the document end.
 */
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.Util;
using JetBrains.Util.dataStructures;

namespace JetBrains.Rider.Backend.Features.Completion;

public class SandBoxDocumentRangeTranslator : IDocumentRangeTranslator
{
  /// <summary>
  /// The only document this translator maps; all results refer to it.
  /// </summary>
  private IDocument myDocument;

  public SandBoxDocumentRangeTranslator(IDocument document)
  {
    myDocument = document;
  }

  /// <summary>
  /// Offsets past the end are cut to it: in a 50-character document, tree range 40..60 becomes
  /// 40..50.
  /// </summary>
  public DocumentRange Translate(TreeTextRange range)
  {
    var textRange = new TextRange(
      NumberUtil.AtMost(range.StartOffset.Offset, myDocument.DocumentRange.EndOffset),
      NumberUtil.AtMost(range.EndOffset.Offset, myDocument.DocumentRange.EndOffset));
    return new DocumentRange(myDocument, textRange);
  }
  
  /// <summary>
  /// Returns that same clamped range as the single intersected range.
  /// </summary>
  public FrugalLocalList<DocumentRange> GetIntersectedOriginalRanges(TreeTextRange range)
  {
    var textRange = new TextRange(
      NumberUtil.AtMost(range.StartOffset.Offset, myDocument.DocumentRange.EndOffset),
      NumberUtil.AtMost(range.EndOffset.Offset, myDocument.DocumentRange.EndOffset));
    return FrugalLocalList<DocumentRange>.Of(new DocumentRange(myDocument,textRange));
  }

  public TreeTextRange Translate(DocumentRange documentRange)
  {
    // A range from any other document has no tree counterpart here and maps to InvalidRange.
    if (documentRange.Document != myDocument)
    {
      return TreeTextRange.InvalidRange;
    }
    return new TreeTextRange(
      new TreeOffset(NumberUtil.AtMost(documentRange.TextRange.StartOffset, myDocument.DocumentRange.EndOffset)),
      new TreeOffset(NumberUtil.AtMost(documentRange.TextRange.EndOffset, myDocument.DocumentRange.EndOffset))
    );
  }
}
