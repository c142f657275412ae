// Stand-in for the vendor platform's IDocumentHostEngine: how the backend creates, binds and
// synchronizes the models of the documents that the IDE opens.
using System;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.Documents
{
  public interface IDocumentHostEngine
  {
    RdDocumentModel GetOrCreateDocumentModel(RdDocumentId documentId, string initialDocumentText);
    void Unbind(RdDocumentId id);
    IDocumentSynchronizer CreateSynchronizer(Lifetime lifetime, RdDocumentId documentId, RdDocumentModel documentViewModel, RiderDocument document,
      IDocumentSynchronizerRangeAdjuster rangeAdjuster, IProjectFile projectFile, bool projectFileCreated);
    IProjectFile GetOrCreateProjectFile(Lifetime lifetime, VirtualFileSystemPath location, RdDocumentId documentId, RdDocumentModel documentModel, out bool projectFileCreated);
    void SubscribeOnDocumentsModel(Action<Lifetime, RdDocumentId, RdDocumentModel> handler);
  }
}
