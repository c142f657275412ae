// Stand-in for the vendor platform's IDocumentRangeTranslator: between the ranges of a syntax tree and those of the documents it was built from.
using JetBrains.DocumentModel;
using JetBrains.Util.dataStructures;

namespace JetBrains.MelbeTra.Psi.Files
{
  public interface IDocumentRangeTranslator
  {
    DocumentRange Translate(TreeTextRange range);
    FrugalLocalList<DocumentRange> GetIntersectedOriginalRanges(TreeTextRange range);
    TreeTextRange Translate(DocumentRange documentRange);
  }
}
