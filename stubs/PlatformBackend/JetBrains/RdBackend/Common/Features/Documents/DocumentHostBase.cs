// Stand-in for the vendor platform's DocumentHostBase: the backend side of the documents that the
// IDE has open. It holds a view of each document model, the backend document of each opened one
// (whose text follows the IDE's changes), and closes the documents that stand for the same file.
// As a component of its own (where the product has no document host of its own to replace it), it
// opens the documents through the product's document host engine: the engine's document models,
// their project files and synchronizers.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.DocumentManagers;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Text;
using JetBrains.Rd.Text.Impl;
using JetBrains.RdBackend.Common.Features.Shared;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.Documents
{
  [SolutionComponent]
  public class DocumentHostBase : IDocumentHost
  {
    public static readonly Key<IDocumentViewModel> DocumentModelKey = new Key<IDocumentViewModel>("DocumentModel");
    public static readonly Key<RdDocumentId> DocumentIdKey = new Key<RdDocumentId>("DocumentId");

    protected DocumentHostBase(Lifetime componentLifetime, ISolution solution, DocumentManager documentManager, ILogger logger, IShellLocks locks,
      Lifetime lifetime, RiderSolutionDocumentTransactionManager transactionManager, IRiderAssertion riderAssertion,
      SandboxDocumentsHelper sandboxDocumentsHelper, RiderDocumentOperationsImplCore documentOperations)
    {
      ComponentLifetime = componentLifetime;
      Lifetime = lifetime;
      Solution = solution;
      DocumentManager = documentManager;
      Logger = logger;
      Locks = locks;
    }

    public DocumentHostBase(Lifetime componentLifetime, ISolution solution, DocumentManager documentManager, ILogger logger, IShellLocks locks,
      Lifetime lifetime, RiderSolutionDocumentTransactionManager transactionManager, IRiderAssertion riderAssertion,
      SandboxDocumentsHelper sandboxDocumentsHelper, RiderDocumentOperationsImplCore documentOperations, IDocumentHostEngineProvider engineProvider)
      : this(componentLifetime, solution, documentManager, logger, locks, lifetime, transactionManager, riderAssertion, sandboxDocumentsHelper, documentOperations)
    {
      myEngine = engineProvider.GetEngine();
      myEngine.SubscribeOnDocumentsModel(OpenThroughEngine);
      IsReady = true;
    }

    private readonly IDocumentHostEngine myEngine;

    private void OpenThroughEngine(Lifetime documentLifetime, RdDocumentId documentId, RdDocumentModel model)
    {
      var viewModel = new RiderDocumentViewModel(model);
      DocumentModels.Add(documentLifetime, documentId, viewModel);
      var location = DocumentUtil.GetDocumentPath(Solution, documentId);
      IProjectFile projectFile = null;
      var projectFileCreated = false;
      if (!location.IsEmpty) projectFile = myEngine.GetOrCreateProjectFile(documentLifetime, location, documentId, model, out projectFileCreated);
      var document = projectFile == null ? new RiderDocument(documentId.ToDebugString(), model.Text.Text) : (RiderDocument)DocumentManager.GetOrCreateDocument(projectFile);
      myEngine.CreateSynchronizer(documentLifetime, documentId, model, document, null, projectFile, projectFileCreated);
      document.PutData(DocumentModelKey, (IDocumentViewModel)viewModel);
      document.PutData(DocumentIdKey, documentId);
      OpenedDocuments.Add(documentLifetime, documentId, document);
      documentLifetime.OnTermination(() => OnClosed(documentId, document));
    }

    protected Lifetime ComponentLifetime { get; }
    protected Lifetime Lifetime { get; }
    protected ISolution Solution { get; }
    protected DocumentManager DocumentManager { get; }
    protected ILogger Logger { get; }
    protected IShellLocks Locks { get; }
    public bool IsReady { get; protected set; }

    /// <summary>The views of the document models that the IDE has open.</summary>
    public IViewableMap<RdDocumentId, IDocumentViewModel> DocumentModels { get; } = new ViewableMap<RdDocumentId, IDocumentViewModel>();

    /// <summary>The backend documents of the opened documents, each while its lifetime lasts.</summary>
    public IViewableMap<RdDocumentId, RiderDocument> OpenedDocuments { get; } = new ViewableMap<RdDocumentId, RiderDocument>();

    /// <summary>Views each opened document with its model, for as long as it stays open.</summary>
    public void ViewDocuments(Lifetime lifetime, System.Action<Lifetime, RdDocumentId, IDocument, IDocumentViewModel> handler) =>
      OpenedDocuments.View(lifetime, (documentLifetime, documentId, document) =>
        handler(documentLifetime, documentId, document, DocumentModels.TryGetValue(documentId, out var model) ? model : null));

    /// <summary>The model of a document that the backend opens (through the engine, as its own host has none).</summary>
    public virtual IDocumentViewModel RegisterDocument(RdDocumentId documentId, IProjectFile projectFile) =>
      new RiderDocumentViewModel(myEngine.GetOrCreateDocumentModel(documentId, DocumentManager.GetOrCreateDocument(projectFile).GetText()));

    /// <summary>The project file of a document that the backend opens.</summary>
    public IProjectFile GetOrCreateProjectFile(ISolution solution, VirtualFileSystemPath location, RdDocumentId documentId) =>
      DocumentHostProjectFileUtil.GetOrCreateProjectFile(solution, location, documentId, out _);

    public virtual void RequestForRecoverDocument(RdDocumentId documentId) => WarnToLoggerDocumentNeedsRecover(documentId);

    /// <summary>The backend document of an open document, or null.</summary>
    public RiderDocument TryGetDocument(RdDocumentId documentId) =>
      documentId != null && OpenedDocuments.TryGetValue(documentId, out var document) ? document : null;

    /// <summary>The backend document of an open document, or null.</summary>
    public RiderDocument TryGetHostDocument(RdDocumentId documentId) =>
      documentId != null && OpenedDocuments.TryGetValue(documentId, out var document) ? document : null;

    public virtual void Unbind(RdDocumentId id)
    {
      if (myEngine != null) myEngine.Unbind(id);
      else DocumentModels.Remove(id);
    }

    /// <summary>Closes the other documents that stand for the same file.</summary>
    protected void CloseAssociatedDocuments(IProjectFile projectFile, VirtualFileSystemPath path, RdDocumentId documentId)
    {
      var location = projectFile?.Location ?? path;
      if (location == null || location.IsEmpty) return;
      foreach (var other in DocumentModels.Keys.OfType<RdFileDocumentId>().Where(id => !id.Equals(documentId) && VirtualFileSystemPath.TryParse(id.FilePath, InteractionContext.Local) == location).ToList())
      {
        Logger.Verbose($"Closing {other.ToDebugString()}, which stands for the same file as {documentId.ToDebugString()}");
        Unbind(other);
      }
    }

    /// <summary>The backend document of an opened document: that of its file, else one with the model's text.</summary>
    protected RiderDocument GetOrCreateBackendDocument(RdDocumentId documentId, IDocumentViewModel documentModel, Lifetime lifetime)
    {
      if (documentId is RdFileDocumentId fileId)
      {
        var path = VirtualFileSystemPath.TryParse(fileId.FilePath, InteractionContext.Local);
        if (!path.IsEmpty)
        {
          var projectFile = DocumentHostProjectFileUtil.GetOrCreateProjectFile(Solution, path, documentId, out _);
          var document = (RiderDocument)DocumentManager.GetOrCreateDocument(projectFile);
          document.SetText(documentModel.Text.Text);
          return document;
        }
      }
      return new RiderDocument(documentId.ToDebugString(), documentModel.Text.Text);
    }

    /// <summary>Applies a change that the IDE made to its copy of the document to the backend document.</summary>
    protected void ApplyChangeFromFrontend(RdTextChange change, RiderDocument hostDocument, RdTextBuffer buffer, RdDocumentId documentId)
    {
      Logger.Trace($"Change of {documentId.ToDebugString()} from the IDE: {change}");
      hostDocument.SetText(change.ApplyTo(hostDocument.GetText()));
    }

    /// <summary>Reads the document's file anew, once the file has changed on disk.</summary>
    protected virtual void SyncDocumentWithDisk(RdDocumentId documentId, VirtualFileSystemPath fileSystemPath, RiderFileSystemDocumentHandler fspHandler, RiderDocument hostDocument)
    {
      if (fileSystemPath.ExistsFile) hostDocument.SetText(File.ReadAllText(fileSystemPath.FileAccessPath));
    }

    protected void WarnToLoggerDocumentNeedsRecover(RdDocumentId documentId) =>
      Logger.Warn($"The document {documentId.ToDebugString()} is out of step with the IDE's copy and needs to be recovered");

    protected void OnClosed(RdDocumentId documentId, RiderDocument hostDocument) => Logger.Verbose($"Closed {documentId.ToDebugString()} ({hostDocument.Moniker})");
  }
}
