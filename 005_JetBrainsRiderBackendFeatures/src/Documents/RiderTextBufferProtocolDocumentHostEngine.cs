/*
 * Hosts frontend-created text-buffer documents. Each new document model is a
 * RiderTextBufferDocumentModel seeded with the initial text. Each synchronizer is a
 * RecoverableDocumentSynchronizer built around that model and the project document operation
 * model. After the base subscription to the documents model is in place, IsReady is set to true on
 * the project operation model, so readiness is signalled only once a handler is registered.
 */
using JetBrains.Util;
using System.Collections.Generic;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
using System;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.RdBackend.Common.Features.Shared;
using JetBrains.MelbeTra.Feature.Services.Protocol;

namespace JetBrains.Rider.Backend.Features.Documents
{
  [SolutionComponent(InstantiationEx.LegacyDefault)]
  public class RiderTextBufferProtocolDocumentHostEngine : RiderDocumentHostEngineBase
  {
    private readonly RiderProjectDocumentOperationModel myRiderProjectDocumentOperationModel;

    public RiderTextBufferProtocolDocumentHostEngine(Lifetime lifetime, IShellLocks locks, IRiderAssertion assertion,  ISolution solution, ISandboxDocumentsHelper sandboxDocumentsHelper, DocumentsOperationModel operationModel)
      : base(lifetime, locks, assertion, sandboxDocumentsHelper, solution, operationModel)
    {
      myRiderProjectDocumentOperationModel = solution.GetProtocolSolution().GetRiderProjectDocumentOperationModel();
    }

    /// <summary>
    /// Resets the Text with the initial content so the new model starts with that text rather than
    /// empty.
    /// </summary>
    protected override RdDocumentModel CreatedDocumentModel(string initialDocumentText, List<DocumentExtension> extensions)
    {
      var documentModel = new RiderTextBufferDocumentModel(extensions, CreationSide.Frontend, true);
      documentModel.Text.Reset(initialDocumentText);
      return documentModel;
    }
    

    public override IDocumentSynchronizer CreateSynchronizer(Lifetime lifetime, RdDocumentId documentId, RdDocumentModel documentViewModel, 
      RiderDocument document, IDocumentSynchronizerRangeAdjuster rangeAdjuster, IProjectFile projectFile,
      
      bool projectFileCreated)
    {
      // The cast assumes the view model came from CreatedDocumentModel; any other model type
      // throws InvalidCastException.
      var textBufferDocumentViewModel = (RiderTextBufferDocumentModel) documentViewModel;
      return RecoverableDocumentSynchronizer.Create(lifetime, documentId, textBufferDocumentViewModel, document, projectFileCreated, myRiderProjectDocumentOperationModel,Locks, Assertion,rangeAdjuster
        );
    }

    public override void SubscribeOnDocumentsModel(Action<Lifetime, RdDocumentId, RdDocumentModel> handler)
    {
      base.SubscribeOnDocumentsModel(handler);
      // Set after the base call so that readiness is published only once the handler is
      // subscribed.
      myRiderProjectDocumentOperationModel.IsReady.Value = true;
    }
  }
}
