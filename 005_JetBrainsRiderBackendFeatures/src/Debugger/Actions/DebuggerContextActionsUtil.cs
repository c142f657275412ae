/*
 * Extension that reports whether a document is sandboxed: only a RiderDocument carries that flag,
 * so a null document or any other document type gives false.
 */
using JetBrains.Annotations;
using JetBrains.DocumentModel;
using JetBrains.RdBackend.Common.Features.Documents;

namespace JetBrains.Rider.Backend.Features.Debugger.Actions
{
  public static class DebuggerContextActionsUtil
  {
    public static bool IsSandbox([CanBeNull] this IDocument document)
    {
      var rdDocument = document as RiderDocument;
      if(rdDocument == null)
        return false;
      return rdDocument.IsSandboxed;
    }
  }
}
