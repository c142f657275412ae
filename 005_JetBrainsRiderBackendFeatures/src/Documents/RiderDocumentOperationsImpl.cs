/*
 * Saves documents by resolving a disk path for them and asking the frontend to save that path over
 * the protocol. The path is the project file location when the document maps to one, otherwise the
 * document file path from the mapping storage. In-flight saves are counted on a stack whose
 * non-emptiness drives IsSavingDocuments. Push, pop and the frontend request all run on the main
 * thread. Actions on a document whose editor the frontend is releasing wait until that editor
 * leaves the ReleasingEditors set. Content synchronization for protocol-synchronized documents
 * only reconciles project file state and mapping, and defers everything else to the base class.
 */
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
using JetBrains.Util;
using System;
using JetBrains.Annotations;
using JetBrains.Application.changes;
using JetBrains.DocumentManagers;
using JetBrains.DocumentModel;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.Application.FileSystemTracker;
using System.Collections.Generic;
using JetBrains.Application.Threading;
using JetBrains.Application.Threading.Tasks;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.ProjectModel.Properties;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Util.Collections;
using JetBrains.Util.Logging;
using JetBrains.Util.Threading;

namespace JetBrains.Rider.Backend.Features.Documents
{
  [SolutionComponent]
  public class RiderDocumentOperationsImpl : RiderDocumentOperationsImplCore
  {
    private readonly RiderDocumentOperationModel myDocumentsOperationModel;
    private readonly RiderProjectDocumentOperationModel myProjectDocumentsOperationModel;

    public RiderDocumentOperationsImpl(Lifetime lifetime, [NotNull] SolutionModel solutionModel, [NotNull] SettingsModel settingsModel, [NotNull] ISolution solution, [NotNull] IShellLocks locks, [NotNull] ChangeManager changeManager,
      [NotNull] DocumentToProjectFileMappingStorage documentToProjectFileMappingStorage, [NotNull] IFileSystemTracker fileSystemTracker,
      [NotNull] IEnumerable<IRiderDocumentSavingSuppressor> savingSuppressors, [NotNull] ILogger logger, [NotNull] RunningDocuments runningDocuments, RiderDocumentOperationModel operationModel)
      : base(lifetime, settingsModel, solution, locks, changeManager, documentToProjectFileMappingStorage, fileSystemTracker, savingSuppressors, logger, runningDocuments)
    {
      myDocumentsOperationModel = operationModel;
      myProjectDocumentsOperationModel = solution.GetProtocolSolution().GetRiderProjectDocumentOperationModel();
    }

    /// <summary>
    /// The project file location wins over the stored document path; when neither exists nothing is
    /// sent and the document stays unsaved, with only a verbose log.
    /// </summary>
    public override void SaveDocument(IDocument document)
    {
      AssertNoDocumentTransaction(document);
      VirtualFileSystemPath candidate = null;
      var projectFile = DocumentToProjectFileMappingStorage.TryGetProjectFile(document);
      if (projectFile != null)
      {
        candidate = projectFile.Location;
      }
      else
      {
        var path = DocumentToProjectFileMappingStorage.TryGetDocumentFilePath(document);
        if (path != null)
        {
          candidate = path;
        }
      }

      if (candidate != null)
      {
        SaveOnFrontend(candidate);
      }
      else
      {
        myLogger.Verbose($"Couldn't find any path for the document {document}");
      }
    }

    private void SaveOnFrontend(VirtualFileSystemPath documentLocationOnDisk)
    {
      Locks.AssertMainThread();

      // The push comes before the request so IsSavingDocuments is already true while the frontend
      // handles the save.
      PushSave(documentLocationOnDisk);
      myLogger.Verbose($"Sending SaveFiles command for file: {documentLocationOnDisk}");

      var task = myProjectDocumentsOperationModel.SaveFiles.Start(new List<string>(new[] { documentLocationOnDisk.FullPath })).Result;
      // The advice fires once, when the frontend answers, and then pops one entry; if the solution
      // closes first, the subscription ends and that entry is never popped.
      task.AdviseOnce(Solution.GetSolutionLifetimes().UntilSolutionCloseLifetime, result => PopSave());
    }

    private void PushSave(VirtualFileSystemPath path)
    {
      Locks.AssertMainThread();

      // The stack works as a counter of concurrent saves: after saves of A and B, one answer
      // leaves one entry and the flag stays true, and the second answer empties it and sets the
      // flag to false.
      mySavingDocuments.Push(path);
      IsSavingDocuments.SetValue(true, myToken);
    }

    private void PopSave()
    {
      Locks.AssertMainThread();

      // Pops do not match paths, so any answer removes the most recent entry.
      mySavingDocuments.Pop();
      if (mySavingDocuments.IsEmpty())
        IsSavingDocuments.SetValue(false, myToken);
    }

    /// <summary>
    /// Runs the action at once when the editor is not releasing; otherwise the action is postponed
    /// until the frontend removes this document id from the set.
    /// </summary>
    protected override void WaitForReleasingFrontendDocumentSaveAndExecute(Lifetime lifetime, [NotNull] RdDocumentId documentId, [NotNull] Action action)
    {
      if (!myDocumentsOperationModel.ReleasingEditors.Contains(documentId))
      {
        action();
        return;
      }

      myLogger.Trace($"Editor {documentId} releasing. Postpone action on after save on frontend");
      myDocumentsOperationModel.ReleasingEditors.AdviseUntil(lifetime, @event =>
      {
        // Returning false keeps listening, and returning true after the matching Remove ends the
        // subscription; if the lifetime ends first, the action never runs.
        if (@event.Kind != AddUpdateRemove.Remove) return false;
        if (!documentId.Equals(@event.OldValue)) return false;

        myLogger.Trace($"Running postponed action for {documentId} on after save on frontend");
        action();
        return true;
      });
    }

    public override void SynchronizeDocumentContentsWithStorage(IDocument document, VirtualFileSystemPath documentPath)
    {
      Assertion.AssertNotNull(document as RiderDocument, "riderDocument");
      var riderDocument = (RiderDocument) document;
      // Protocol-synchronized documents get their text from the frontend, so only bookkeeping is
      // done here.
      if (riderDocument.DocumentSynchronizer is IProtocolDocumentSynchronizer)
      {
        var projectFile = DocumentToProjectFileMappingStorage.TryGetProjectFile(document);
        if (projectFile != null)
          AssertionWithSensitiveData.Assert(projectFile.Location == documentPath, "Project file path <Path1> must coincide with documentPath <Path2>", Pair.Of("Path1", (object) projectFile.Location.FullPath), Pair.Of("Path2", (object) documentPath.FullPath));
        projectFile?.MarkReconciledWithExternalVersion();
        // A path that no longer exists on disk drops its document mapping.
        if (!documentPath.ExistsFile)
          DocumentToProjectFileMappingStorage.CleanMapping(documentPath, document);
      }
      else
      {
        base.SynchronizeDocumentContentsWithStorage(document, documentPath);
      }
    }

    /// <summary>
    /// Any document open in the editor counts as handled by the editor.
    /// </summary>
    protected override bool IsDocumentWithCorrespondingPathOpenInTheEditorAndWillBeHandledByTheEditor(VirtualFileSystemPath documentPath) =>
      IsDocumentWithCorrespondingPathOpenInTheEditor(documentPath);
  }
}
