/*
 * Serves the solution's text documents from the editor connection instead of the usual frontend.
 * While UnityConnectionAlive is true, the Documents map of the connected model is the source of
 * document models. Lookups, creation and removal all go through that map, and the controller's
 * GetModel asserts that a model is present. Project files and synchronizers are built by shared
 * backend helpers, so this engine only supplies the protocol-side models.
 */
using System;
using System.Collections.Generic;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rdi;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.RdBackend.Common.Features.Shared;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.RiderFlow.BackendHost
{
    [SolutionComponent(InstantiationEx.LegacyDefault)]
    public class UnityTextBufferProtocolDocumentHostEngine : IDocumentHostEngine
    {
        private readonly Lifetime myLifetime;
        private readonly ISolution mySolution;
        private readonly UnityProtocolController myProtocolController;
        private readonly IShellLocks myLocks;
        private readonly IRiderAssertion myAssertion;
        
        private static readonly ILogger ourLogger = Logger.GetLogger<UnityTextBufferProtocolDocumentHostEngine>();

        public UnityTextBufferProtocolDocumentHostEngine(Lifetime lifetime, ISolution solution,
            UnityProtocolController protocolController, IShellLocks locks, IRiderAssertion assertion)
        {
            myLifetime = lifetime;
            mySolution = solution;
            myProtocolController = protocolController;
            myLocks = locks;
            myAssertion = assertion;
        }

        public void SubscribeOnDocumentsModel(Action<Lifetime, RdDocumentId, RdDocumentModel> handler)
        {
            // On each connection, every entry in the Documents map is passed to the handler with a
            // lifetime that ends when the entry is removed or the connection closes; a
            // reconnection replays the current entries.
            myProtocolController.UnityConnectionAlive.WhenTrue(myLifetime, connectionLt =>
                {
                    myProtocolController.GetModel<UnitySolutionModel>()
                        .RiderFlowModel.Value.Documents.View(connectionLt, handler);
                }
            );
        }

        /// <summary>
        /// Only the solution, location and id are used to find or create the project file.
        /// </summary>
        public IProjectFile GetOrCreateProjectFile(Lifetime lifetime, VirtualFileSystemPath location,
            RdDocumentId documentId, RdDocumentModel documentModel, out bool projectFileCreated)
            =>
                DocumentHostProjectFileUtil.GetOrCreateProjectFile(mySolution,
                    location, documentId, out projectFileCreated);
        
        

        /// <summary>
        /// Returns the map's existing model for this id, or creates one on the backend side that
        /// starts with initialDocumentText. With no live connection, GetModel's assertion fails
        /// first.
        /// </summary>
        public RdDocumentModel GetOrCreateDocumentModel(RdDocumentId documentId, string initialDocumentText)
        {
            return myProtocolController.GetModel<UnitySolutionModel>().RiderFlowModel.Value.Documents
                .GetOrCreateValue(documentId, id =>
                {
                    ourLogger.Trace($"Creating model document for {documentId}");
                    var unityDocumentModel = new UnityDocumentModel(new List<DocumentExtension>(), CreationSide.Backend, true);
                    unityDocumentModel.Text.Reset(initialDocumentText);
                    return unityDocumentModel;
                });
        }

        /// <summary>
        /// Removing the entry ends the per-document lifetime that SubscribeOnDocumentsModel's
        /// handler received.
        /// </summary>
        public void Unbind(RdDocumentId id)
        {
            myProtocolController.GetModel<UnitySolutionModel>().RiderFlowModel.Value.Documents.Remove(id);
        }

        /// <summary>
        /// The cast throws if the document model is not an RdTextBufferDocumentModel.
        /// </summary>
        public IDocumentSynchronizer CreateSynchronizer(Lifetime lifetime, RdDocumentId documentId,
             RdDocumentModel documentViewModel, RiderDocument document, IDocumentSynchronizerRangeAdjuster rangeAdjuster,
             IProjectFile projectFile, bool projectFileCreated)
             => BackendDocumentSynchronizerWithTypingSession.Create(lifetime, documentId,
                 (RdTextBufferDocumentModel) documentViewModel, document, projectFileCreated, myLocks,
                 myAssertion, rangeAdjuster);
    }
}
