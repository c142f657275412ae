/*
 * Base for document host engines that keep one protocol document model per RdDocumentId in
 * DocumentsOperationModel.Documents. Models are created lazily, each with fresh markup and crumbs
 * extensions, and Unbind removes them again. Subclasses choose the model type and build the
 * synchronizer, and project files come from sandbox info when the model has it.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.Shared;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Documents
{
  public abstract class RiderDocumentHostEngineBase : IDocumentHostEngine
  {
    private static readonly ILogger ourLogger = Logger.GetLogger<RiderDocumentHostEngineBase>();
    protected IShellLocks Locks;
    protected IRiderAssertion Assertion;
    private readonly ISandboxDocumentsHelper mySandboxDocumentsHelper;
    protected ISolution Solution;
    protected DocumentsOperationModel DocumentsOperationModel;
    protected RiderProjectDocumentOperationModel ProjectDocumentOperationModel;

    protected RiderDocumentHostEngineBase(Lifetime lifetime, IShellLocks locks, IRiderAssertion assertion,
      ISandboxDocumentsHelper sandboxDocumentsHelper, ISolution solution, DocumentsOperationModel operationModel)
    {
      Lifetime = lifetime;
      Locks = locks;
      Assertion = assertion;
      mySandboxDocumentsHelper = sandboxDocumentsHelper;
      Solution = solution;
      DocumentsOperationModel = operationModel;
    }

    protected Lifetime Lifetime { get; }

    /// <summary>
    /// Gets a new extension list for each document, so no extension instance is shared between
    /// models.
    /// </summary>
    protected abstract RdDocumentModel CreatedDocumentModel([NotNull] string initialDocumentText,[NotNull] List<DocumentExtension> extensions);

    public RdDocumentModel GetOrCreateDocumentModel(RdDocumentId documentId, string initialDocumentText)
    {
      // The factory runs only when the id is absent, so initialDocumentText is ignored when a
      // model for that id already exists.
      return DocumentsOperationModel.Documents.GetOrCreateValue(documentId, id =>
      {
        ourLogger.Trace($"Creating model document for {documentId}");
        var extensions = new List<DocumentExtension>
        {
          new MarkupDocumentExtension(), new CrumbsDocumentExtension()
        };

        return CreatedDocumentModel(initialDocumentText, extensions);
      });
    }

    public void Unbind(RdDocumentId id)
    {
      // Removing the entry ends the per-entry lifetime given to subscribers of the map.
      DocumentsOperationModel.Documents.Remove(id);
    }

    public abstract IDocumentSynchronizer CreateSynchronizer(Lifetime lifetime, RdDocumentId documentId, RdDocumentModel documentViewModel, RiderDocument document,
                                                             IDocumentSynchronizerRangeAdjuster rangeAdjuster, IProjectFile projectFile, bool projectFileCreated);

    public virtual IProjectFile GetOrCreateProjectFile(Lifetime lifetime, VirtualFileSystemPath location, RdDocumentId documentId, RdDocumentModel documentModel, out bool projectFileCreated)
    {
      // The flag is set to false first because the sandbox branch does not report creation, and it
      // stays false on that path.
      projectFileCreated = false;
      var sandboxInfo = documentModel.GetSandboxInfo();
      return sandboxInfo == null
        ? DocumentHostProjectFileUtil.GetOrCreateProjectFile(Solution, location, documentId, out projectFileCreated)
        : mySandboxDocumentsHelper.GetOrCreateSandboxProjectFile(documentId, sandboxInfo, lifetime);
    }

    public virtual void SubscribeOnDocumentsModel(Action<Lifetime, RdDocumentId, RdDocumentModel> handler)
    {
      // The handler sees entries already in the map and later ones, each with its own lifetime,
      // all within the engine's lifetime.
      DocumentsOperationModel.Documents.View(Lifetime, handler);
    }
  }
}
