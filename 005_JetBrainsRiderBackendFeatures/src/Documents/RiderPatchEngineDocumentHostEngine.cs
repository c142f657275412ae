/*
 * Builds patch-based document models marked as created on the IDE side and gives each document a
 * PatchEngineDocumentSynchronizer. Each synchronizer gets a document log and a version holder tied
 * to its lifetime, taken from managers this engine shares across its documents, plus the
 * solution's PatchOperationsEngine.
 */
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.RdBackend.Common.Features.PatchSynchronizationEngine;
using JetBrains.RdBackend.Common.Features.Shared;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Documents
{
  [SolutionComponent]
  internal class RiderPatchEngineDocumentHostEngine : RiderDocumentHostEngineBase
  {
    private readonly DocumentVersionHolderManager myDocumentVersions = new DocumentVersionHolderManager();

    private readonly DocumentLogManager myDocumentLogManager = new DocumentLogManager();

    public RiderPatchEngineDocumentHostEngine(Lifetime lifetime, IShellLocks locks, IRiderAssertion assertion,
      ISandboxDocumentsHelper sandboxDocumentsHelper, ISolution solution, DocumentsOperationModel operationModel)
      : base(lifetime, locks, assertion, sandboxDocumentsHelper, solution, operationModel)
    {
    }

    protected override RdDocumentModel CreatedDocumentModel(string initialDocumentText,
      System.Collections.Generic.List<DocumentExtension> extensions)
    {
      // The initial text is not passed to the model; with the IDE creation side, the synchronizer
      // sends the text later.
      return new PatchEngineDocumentModel(extensions, creationSide: CreationSide.IDE, doNotSynchronizeOnAttach: false);
    }

    public override IDocumentSynchronizer CreateSynchronizer(Lifetime lifetime, RdDocumentId documentId,
      RdDocumentModel documentViewModel, RiderDocument document, IDocumentSynchronizerRangeAdjuster rangeAdjuster,
      IProjectFile projectFile, bool projectFileCreated)
    {
      // The log is keyed by the current client and the document, and it starts at the initial
      // document version, matching the new version holder.
      var clientId = ClientId.Current;
      var documentLog = myDocumentLogManager.Register(lifetime, clientId, documentId,
        DocumentVersionHolder.InitialDocumentVersion);
      var documentVersion = myDocumentVersions.CreateVersionHolder(lifetime, documentId);
      var engine = PatchOperationsEngine.GetInstance(Solution);

      var newSync = new PatchEngineDocumentSynchronizer(Locks, documentId, documentViewModel, document, documentVersion,
        documentLog, engine, rangeAdjuster);

      // Models built by CreatedDocumentModel are marked IDE-side, so they send their initial text
      // here, while models of another creation side skip this step.
      if (documentViewModel.CreationSide == CreationSide.IDE)
        newSync.SendInitialTextChange();

      return newSync;
    }
  }
}
