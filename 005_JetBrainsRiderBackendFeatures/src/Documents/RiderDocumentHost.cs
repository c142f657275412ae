/*
 * Keeps the backend's documents in step with the documents the protocol model holds for the
 * current solution. Every add, update or remove in the protocol map is mirrored into
 * DocumentModels as a RiderDocumentViewModel wrapper. A view over DocumentModels then creates or
 * finds a backend document for each entry and wires front-end buffer edits into it. The document
 * also joins OpenedDocuments until the entry or the component goes away. The host and the protocol
 * model are flagged ready only after both subscriptions are in place.
 */
using System.Collections.Generic;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.DocumentManagers;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.RdBackend.Common.Features.Shared;

namespace JetBrains.Rider.Backend.Features.Documents
{
  [SolutionComponent]
  public class RiderDocumentHost : DocumentHostBase
  {
    private readonly SolutionModel mySolutionModel;
    private readonly RiderDocumentOperationsImpl myDocumentOperations;
    /// <summary>
    /// Taken from the current solution in InitSolutionModel, which runs in the constructor, so
    /// every later member can use it.
    /// </summary>
    private DocumentsOperationModel myDocumentOperationModel;

    public RiderDocumentHost(Lifetime componentLifetime, ISolution solution, DocumentManager documentManager,
      SolutionModel solutionModel, ILogger logger, IShellLocks locks, Lifetime lifetime,
      RiderSolutionDocumentTransactionManager transactionManager, IRiderAssertion riderAssertion,
      SandboxDocumentsHelper sandboxDocumentsHelper, RiderDocumentOperationsImpl documentOperations)
      : base(componentLifetime, solution, documentManager, logger, locks, lifetime, transactionManager, riderAssertion, sandboxDocumentsHelper, documentOperations)
    {
      mySolutionModel = solutionModel;
      myDocumentOperations = documentOperations;

      InitSolutionModel();
    }


    private void InitSolutionModel()
    {
      myDocumentOperationModel = mySolutionModel.GetCurrentSolution().DocumentsOperationModel;

      // An Update for a key not yet mirrored is treated as an Add, so DocumentModels cannot miss a
      // key whose first event was an Update. An existing key gets a fresh wrapper instead.
      myDocumentOperationModel.Documents.Advise(Lifetime, change =>
      {
        if (change.Kind == AddUpdateRemove.Add)
        {
          DocumentModels.Add(change.Key, new RiderDocumentViewModel(change.NewValue));
        }
        else if (change.Kind == AddUpdateRemove.Remove)
        {
          DocumentModels.Remove(change.Key);
        }
        else if (change.Kind == AddUpdateRemove.Update)
        {
          if (!DocumentModels.ContainsKey(change.Key))
          {
            DocumentModels.Add(change.Key, new RiderDocumentViewModel(change.NewValue));
          }
          else
            DocumentModels[change.Key] = new RiderDocumentViewModel(change.NewValue);
        }
      });

      // Runs after the mirroring subscription and before the ready flags are set, so per-document
      // wiring is already active when anything sees IsReady.
      AdviseModel();

      myDocumentOperationModel.IsReady.Value = true;
      IsReady = true;
    }

    private void AdviseModel()
    {
      // View calls SubscribeToEditorModels for each entry, passing a lifetime tied to that entry,
      // and that lifetime drives the OnClosed call set up in SubscribeForDocumentChanges.
      DocumentModels.View(ComponentLifetime, SubscribeToEditorModels);
    }

    public override IDocumentViewModel RegisterDocument(RdDocumentId documentId, IProjectFile projectFile)
    {
      // Only file-based ids carry a path. Any other id gives an empty string, which is then passed
      // to TryParse.
      var filePath = (documentId as RdFileDocumentId)?.FilePath ?? "";
      var fileSystemPath = VirtualFileSystemPath.TryParse(filePath, InteractionContext.Local);
      // Associated documents are closed before the backend document is created or fetched, so the
      // text snapshot below comes from the document that stays.
      CloseAssociatedDocuments(projectFile, fileSystemPath, documentId);

      var iDocument = DocumentManager.GetOrCreateDocument(projectFile);
      var documentText = iDocument.GetText();
      Logger.Trace("Registering document. MelbeTra's document moniker : {0}, ee.Path : {1}",
        iDocument.Moniker, filePath);

      // The factory only runs when the protocol map has no entry for this id. An existing
      // front-end model keeps its own text, and only a new one is seeded with the backend text.
      // Each call returns a new wrapper around the same model.
      return new RiderDocumentViewModel(mySolutionModel.GetCurrentSolution().DocumentsOperationModel.Documents.GetOrCreateValue(documentId, _ =>
      {
        Logger.Trace("Creating model document. ee.Path: {0}", filePath);

        // The model is created with no extensions, and its text is reset to the backend snapshot
        // taken above.
        var editorModel = new RdDocumentModel(null, new List<DocumentExtension>(), true);
        editorModel.Text.Reset(documentText);
        return editorModel;
      }));
    }

    // Sets our event handlers
    // MelbeTra will react to front-end buffer changes
    // and text model will be changed as a reaction for buffer changes
    private void SubscribeForDocumentChanges(Lifetime documentLifetime, RdDocumentId documentId,
      IDocumentViewModel documentModel, RiderDocument hostDocument)
    {
      Logger.Verbose(" Subscribing for modelDocument {0}", documentId.ToDebugString());

      var handler = new HostProtocolDocumentOperationHandler(documentId.ToDebugString(), documentModel, documentId,
        Locks);
      // A filtering handler that is already installed is kept. Otherwise the new protocol handler
      // replaces whatever handler was there.
      if (!(hostDocument.Handler is FilteringHostProtocolDocumentOperationHandler))
      {
        hostDocument.Handler = handler;
      }

      Logger.Trace(
        "Creating HostProtocolDocumentOperationHandler. MelbeTra's document moniker : {0}, documentId: {1}",
        hostDocument.Moniker, documentId.ToDebugString());

      var buffer = documentModel.Text;
      buffer.Advise(documentLifetime, change => { ApplyChangeFromFrontend(change, hostDocument, buffer, documentId); });
      // The comparison ignores the front-end text it receives and returns the backend document's
      // text, read under a read lock.
      documentModel.CompareAllTextTask.Set(frontEndText =>
      {
        using (ReadLockCookie.Create())
        {
          return hostDocument.GetText();
        }
      });
      // When the per-document lifetime ends, whether from removal, replacement or component
      // shutdown, OnClosed runs for this id and document.
      documentLifetime.OnTermination(() => { OnClosed(documentId, hostDocument); });
    }

    protected override void SyncDocumentWithDisk(RdDocumentId documentId, VirtualFileSystemPath fileSystemPath, RiderFileSystemDocumentHandler fspHandler, RiderDocument hostDocument)
    {
      // The base disk sync is deferred until any front-end save of this document has been
      // released.
      myDocumentOperations.WaitForReleasingFrontendDocumentSaveAndExecute(Lifetime, documentId, () =>
      {
        base.SyncDocumentWithDisk(documentId, fileSystemPath, fspHandler, hostDocument);
      });
    }

    public override void RequestForRecoverDocument(RdDocumentId documentId)
    {
      WarnToLoggerDocumentNeedsRecover(documentId);
      myDocumentOperationModel.NeedRecover(documentId);
    }

    public override void Unbind(RdDocumentId id)
    {
      // Removing the id from the protocol map reaches the Remove branch subscribed in
      // InitSolutionModel, which drops the entry from DocumentModels.
      myDocumentOperationModel.Documents.Remove(id);
    }

    void SubscribeToEditorModels(Lifetime lifetime, RdDocumentId documentId, IDocumentViewModel documentModel)
        {
          Logger.Trace($"Viewing documentModel {documentId.ToDebugString()}");
          using (ReadLockCookie.Create())
          {
            var hostDocument = GetOrCreateBackendDocument(documentId, documentModel, lifetime);
            SubscribeForDocumentChanges(lifetime, documentId, documentModel, hostDocument);
            // The view model and id are stored on the backend document so code holding only the
            // IDocument can find its protocol counterparts.
            hostDocument.PutData(DocumentHostBase.DocumentModelKey, documentModel);
            hostDocument.PutData(DocumentHostBase.DocumentIdKey, documentId);

            // The intersection ends as soon as either the component lifetime or this entry's
            // lifetime ends, so OpenedDocuments never outlives either.
            var lifetimeForDisposing = Lifetime.DefineIntersection(Lifetime, @lifetime);
            OpenedDocuments.Add(lifetimeForDisposing.Lifetime, documentId, hostDocument);
          }
        }
  }
}
