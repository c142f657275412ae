// Stand-in for the vendor platform's entry to the document operations for the document host: runs
// an action once the IDE has finished saving the document.
using System;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.Documents
{
  public static class RiderDocumentOperationsEx
  {
    public static void WaitForReleasingFrontendDocumentSaveAndExecute(this RiderDocumentOperationsImplCore operations, Lifetime lifetime, RdDocumentId documentId, Action action) =>
      operations.WaitForReleasingFrontendDocumentSaveAndExecute(lifetime, documentId, action);
  }
}
