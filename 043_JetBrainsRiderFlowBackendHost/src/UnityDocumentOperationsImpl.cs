/*
 * Document operations for Unity solutions that pass every dependency through to the base Rider
 * implementation unchanged and override two of its decisions.
 */
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.changes;
using JetBrains.Application.FileSystemTracker;
using JetBrains.Application.Threading;
using JetBrains.Diagnostics;
using JetBrains.DocumentManagers;
using JetBrains.DocumentManagers.impl;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.Rider.Model;
using JetBrains.Util;
using System.Collections.Generic;

namespace JetBrains.RiderFlow.BackendHost
{
    [SolutionComponent]
    public class UnityDocumentOperationsImpl : RiderDocumentOperationsImplCore
    {
        public UnityDocumentOperationsImpl(Lifetime lifetime,
            [NotNull] SettingsModel settingsModel,
            [NotNull] ISolution solution,
            [NotNull] IShellLocks locks,
            [NotNull] ChangeManager changeManager,
            [NotNull] DocumentToProjectFileMappingStorage documentToProjectFileMappingStorage,
            [NotNull] IFileSystemTracker fileSystemTracker,
            [NotNull] IEnumerable<IRiderDocumentSavingSuppressor> savingSuppressors,
            [NotNull] ILogger logger,
            [NotNull] RunningDocuments runningDocuments)
            : base(lifetime, settingsModel, solution, locks, changeManager,
                documentToProjectFileMappingStorage, fileSystemTracker, savingSuppressors,
                logger, runningDocuments)
        {
        }

        /// <summary>
        /// The cast assertion makes any document that is not a RiderDocument fail here instead of
        /// reaching the base. Documents whose synchronizer is a protocol synchronizer return
        /// without reloading from storage; all other documents go through the base synchronization.
        /// </summary>
        public override void SynchronizeDocumentContentsWithStorage(IDocument document, VirtualFileSystemPath documentPath)
        {
            var riderDocument = document as RiderDocument;
            Assertion.AssertNotNull(riderDocument, "riderDocument");
            if (riderDocument.DocumentSynchronizer is IProtocolDocumentSynchronizer)
                return;
            base.SynchronizeDocumentContentsWithStorage(document, documentPath);
        }

        /// <summary>
        /// A path counts as handled by the editor whenever a document with that path is open in the
        /// editor, with no further condition.
        /// </summary>
        protected override bool IsDocumentWithCorrespondingPathOpenInTheEditorAndWillBeHandledByTheEditor(VirtualFileSystemPath documentPath)
        {
            return IsDocumentWithCorrespondingPathOpenInTheEditor(documentPath);
        }
    }
}
