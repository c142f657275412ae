/*
 * Gives the Roslyn host the open editor documents and their text. ViewDocuments runs the walk
 * under the shell read lock, drops it if the solution is no longer alive, and otherwise passes
 * each non-sandbox document from the solution's document host to the callback along with that
 * document's lifetime and full path. GetText returns the buffer with its line separators rewritten
 * to the document's original line endings.
 */
using System;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Roslyn.Host.Integration.Documents;
using JetBrains.Util;
using JetBrains.Util.Text;

namespace JetBrains.Rider.Roslyn.Host.Documents
{
  [SolutionComponent(Instantiation.ContainerAsyncAnyThreadSafe)]
  public class RiderOpenDocumentsProvider : RoslynOpenDocumentsProvider
  {
    private readonly ISolution mySolution;
    private readonly IShellLocks myShellLocks;
    private readonly ILogger myLogger;
    private readonly RiderDocumentOperationsImplCore myDocumentOperations;

    public RiderOpenDocumentsProvider(ISolution solution, IShellLocks shellLocks, ILogger logger,
      RiderDocumentOperationsImplCore documentOperations)
    {
      mySolution = solution;
      myShellLocks = shellLocks;
      myLogger = logger;
      myDocumentOperations = documentOperations;
    }

    public override void ViewDocuments(Lifetime lifetime, Action<Lifetime, string, IDocument> viewAction)
    {
      // The walk runs immediately when the read lock can be taken and is otherwise queued, so
      // viewAction may be called after this method returns.
      myShellLocks.ExecuteOrQueueReadLock("RiderOpenDocumentsProvider", () => ViewDocumentsMainThread(lifetime, viewAction));
    }

    private void ViewDocumentsMainThread(Lifetime lifetime, Action<Lifetime, string, IDocument> viewAction)
    {
      // During solution unloading we can still be in the process of synchronising documents, so just ignore the
      // request.
      if (!mySolution.IsValidAndAlive())
      {
        myLogger.Trace("Solution is unloaded. Skipping.");
        return;
      }
      
      var documentHost = mySolution.GetDocumentHost();
      documentHost.ViewDocuments(lifetime, (documentLifetime, key, document, _) =>
        {
          if (document.IsSandbox())
          {
            myLogger.Trace($"Document is sandbox, ignore: {document.Location}");
            return;
          }

          var path = DocumentUtil.GetDocumentPath(mySolution, key, null);
          // The per-document lifetime is passed on, not the caller's, so anything viewAction sets
          // up is tied to that single document.
          viewAction(documentLifetime, path.FullPath, document);
        });
    }

    public override string GetText(IDocument document)
    {
      // GetText takes its own read lock because it can be called outside the queued walk.
      using (ReadLockCookie.Create())
      {
        var lineEnding = myDocumentOperations.GetOriginalLineEndings(document);
        // For example, if the original endings are CRLF, every separator in the returned text
        // becomes CRLF.
        return LineEndings.UnifyLineSeparators(document.Buffer, lineEnding);
      }
    }
  }
}
