// Stand-in for the vendor platform's DocumentUtil of the document model: replaces a document's text.
using JetBrains.RdBackend.Common.Features.Documents;

namespace JetBrains.DocumentModel.Impl
{
  public static class DocumentUtil
  {
    public static void SetText(IDocument document, string text) => ((RiderDocument)document).SetText(text);
  }
}
