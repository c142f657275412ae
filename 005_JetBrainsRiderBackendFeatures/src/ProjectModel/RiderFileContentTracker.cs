/*
 * Routes project-host file writes and diff applications through the document model so that
 * documents, the frontend's file system and PSI stay consistent. Write makes sure a document
 * exists for the location, writes through the base tracker, then, after the current document
 * transaction, syncs documents with the file, asks the frontend to save it and commits PSI.
 * ApplyChange chooses by file size: files above 19 MB get the diff written directly by the base
 * tracker, and smaller ones get it applied to a bound document after the transaction, then saved
 * through the frontend. Both methods report the location to the protocol file system model right
 * away, without waiting for the deferred part.
 */
#nullable enable

using System;
using System.Linq;
using JetBrains.Application.FileSystemTracker;
using JetBrains.Collections;
using JetBrains.DataFlow;
using JetBrains.Diagnostics.StringInterpolation;
using JetBrains.DocumentManagers;
using JetBrains.DocumentModel;
using JetBrains.DocumentModel.Impl;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.LiveTracking;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.ProjectModel.Properties;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Psi;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.RiderFramework.BuildSystem;
using JetBrains.Util;
using JetBrains.Util.Text;

namespace JetBrains.Rider.Backend.Features.ProjectModel
{
  [ProjectsHostComponent]
  public class RiderFileContentTracker : FileContentTrackerSolutionHost
  {
    private readonly RiderProjectDocumentOperationModel myOperationModel;

    public RiderFileContentTracker(Lifetime lifetime, ILogger logger, ISolution solution,
        IFileSystemTracker fileSystemTracker,
        IProjectModelMonitor projectModelMonitor)
      : base(lifetime, logger, solution, fileSystemTracker, projectModelMonitor) =>
        myOperationModel = solution.GetProtocolSolution().GetRiderProjectDocumentOperationModel();


    /// <summary>
    /// The base write runs synchronously; saving and PSI commit happen later, once the document
    /// transaction manager runs the deferred action.
    /// </summary>
    public override void Write(VirtualFileSystemPath location, string content)
    {
      // Prefers the document of the best project file at the location and falls back to a document
      // keyed by the path alone, so a document exists before the base write.
      var document = Solution.FindProjectItemsByLocation(location)
          .OfType<IProjectFile>()
          .SelectBestProjectFile()
          ?.Let(it => Solution.GetComponent<DocumentManager>().GetOrCreateDocument(it)) ??
        Solution.GetComponent<DocumentManager>().GetOrCreateDocument(location);

      base.Write(location, content);

      var documentTransactionManager = Solution.GetComponent<RiderSolutionDocumentTransactionManager>();
      
      // This may run if some idiot code from MelbeTra/R# realm used VirtualFileSystemDefinition.WriteAllText
      // That code should be wrapped inside IAsyncFileSystemChangeReceiver. 
      // Then IFileContentTracker.Write called when transaction is not active and this is true in this situation.
      // 
      // Technically, there could be another riddle: when someone/something called DocumentManager.GetOrCreateDocument in the middle of transaction.
      // Then ongoing transaction could have no effect for further Write.
      
      var awaitOuterCommitDef = Lifetime.Define(lifetime: Solution.GetSolutionLifetimes()
        .UntilSolutionCloseLifetime);
      
      // The deferred work is tied to a lifetime nested in the solution's until-close lifetime, so
      // it is dropped if the solution closes before the transaction ends.
      documentTransactionManager.ExecuteRightAfterTransaction(awaitOuterCommitDef.Lifetime, () =>
      {
        awaitOuterCommitDef.Terminate(); // Doesn't matter what to cancel first: to wait for outer commit or command execution.
        
        // Brings documents bound to the location in line with the file on disk before the frontend
        // is asked to save it.
        DocumentBindingUtil.SyncDocumentsWithFiles(Solution, location);

        Logger.Verbose(
          $"Sending save file command for the item '{location.FullPath}'...");

        // just save the file in VSFS
        var timeouts = new RpcTimeouts(TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(30));
        
        // Sync blocks this thread until the frontend answers; the timeouts here are 5 and 30
        // seconds, against 5 and 10 in ApplyChange.
        myOperationModel.SaveFiles.Sync(new() { location.FullPath }, timeouts);
        Solution.GetPsiServices().Files.CommitAllDocuments();
      });

      // Sent immediately, so the frontend hears of the change before the deferred save has run.
      Solution.GetProtocolSolution().GetFileSystemModel().FileSystemChanged(location.FullPath);
    }


    public override void ApplyChange(VirtualFileSystemPath location, SimpleTextDiff diff,
        Action<SimpleTextDiffConflictException> onError)
    {
      // The comparison is strict: a 19 MB file still goes through documents, while a 25 MB one
      // takes the direct path below.
      int maxLength = 19.Megabytes(); //~ 2Gb PSI usage with default cache
      if (location.GetFileLength() > maxLength)
      {
        Logger.Verbose("Applying change to a huge file. Avoiding document synchronization!");
        // The direct path bypasses the document, so the file is made writable before the base
        // tracker writes to it.
        location.EnsureWritable();
        base.ApplyChange(location, diff, onError);
        Solution.GetProtocolSolution().GetFileSystemModel().FileSystemChanged(location.FullPath);
      }
      else
      {
        // when a transaction is running, file won't be saved. Ignore transactions - include the change into a transaction
        Solution.GetComponent<RiderSolutionDocumentTransactionManager>()
          .ExecuteRightAfterTransaction(Solution.GetSolutionLifetimes().UntilSolutionCloseLifetime, () =>
          {
            // Only diff conflicts are passed to onError; any other exception propagates, and
            // because this runs deferred, onError may be called after ApplyChange has returned.
            try
            {
              // The temporary lifetime ends when the lambda finishes, so the document binding
              // lasts only for this change and save.
              Lifetime.Using(lifetime =>
              {
                // The file's detected line ending is recorded so the document save keeps it; an
                // undefined result leaves the settings alone.
                var (lineEnding, _) = FileContentTracker.ReadLineEnding(location);
                if (lineEnding != LineEnding.Undefined)
                  Solution.GetComponent<RiderDocumentOperationsImplCore>()
                    .SetDetectedLineEndings(location, lineEnding);

                var document = DocumentBindingUtil.BindDocument(location, Solution, lifetime);
                // Checked before the diff is applied: true when the document's hash equals the
                // hash the tracker holds for the file.
                var isUnchanged = IsDocumentUnchanged(location, document);
                DocumentBindingUtil.ChangeDocument(Solution, document, diff);
                // When the document matched the file beforehand, the stored stamp is recomputed
                // from the changed document text; a document that already differed keeps the old
                // stamp.
                if (isUnchanged)
                  UpdateModificationStamp(location, document);

                Logger.Verbose(
                  $"Sending save file command for the item '{location.FullPath}'...");

                var timeouts = new RpcTimeouts(TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(10));
                myOperationModel.SaveFiles.Sync(new() { location.FullPath }, timeouts);
                Solution.GetPsiServices().Files.CommitAllDocuments();
              });
            }
            catch (SimpleTextDiffConflictException exception)
            {
              onError(exception);
            }
          });
        Solution.GetProtocolSolution().GetFileSystemModel().FileSystemChanged(location.FullPath);
      }
    }

    /// <summary>
    /// Compares the tracker's stored content hash for the location with the hash of the document
    /// text, ignoring the out values.
    /// </summary>
    private bool IsDocumentUnchanged(VirtualFileSystemPath location, IDocument document)
    {
      return !IsContentHashChanged(location, _ => CalculateDocumentContentHash(document), out _, out _);
    }

    private void UpdateModificationStamp(VirtualFileSystemPath location, IDocument document)
    {
      UpdateModificationStamp(location, _ => CalculateDocumentContentHash(document));
    }

    /// <summary>
    /// Hashes the full document text with the same ContentHasher type as FileContentTracker, so the
    /// result compares with file-based hashes; the string is pinned because the hasher reads a raw
    /// char pointer.
    /// </summary>
    protected static unsafe int CalculateDocumentContentHash(IDocument document)
    {
      var hasher = new FileContentTracker.ContentHasher();
      var buffer = document.Buffer;
      var newContent = buffer.GetText();
      fixed (char* content = newContent)
        hasher.Next(content, newContent.Length);
      return hasher.GetHash();
    }
  }
}
