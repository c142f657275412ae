// Stand-in for the vendor platform's helpers of sandbox documents: whether a backend document is a
// sandbox (a piece of text that the IDE edits as code, of no file of its own).
using JetBrains.DocumentModel;

namespace JetBrains.RdBackend.Common.Features.Documents
{
  public static class DocumentSandboxEx
  {
    public static bool IsSandbox(this IDocument document) =>
      document.GetData(DocumentHostBase.DocumentModelKey) is RiderDocumentViewModel viewModel && viewModel.Model.GetSandboxInfo() != null;
  }
}
