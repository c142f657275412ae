// Stand-in for the vendor platform's ISandboxDocumentsHelper: the project files of sandbox documents.
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.Documents
{
  public interface ISandboxDocumentsHelper
  {
    IProjectFile GetOrCreateSandboxProjectFile(RdDocumentId documentId, SandboxInfo sandboxInfo, Lifetime lifetime);
  }
}
