// Stand-in for the vendor platform's SandboxDocumentsHelper: a sandbox's project file is made by the
// code model (its sandbox files), which does not run here, so it has none to give.
using System;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.Documents
{
  [SolutionComponent]
  public class SandboxDocumentsHelper : ISandboxDocumentsHelper
  {
    public IProjectFile GetOrCreateSandboxProjectFile(RdDocumentId documentId, SandboxInfo sandboxInfo, Lifetime lifetime) =>
      throw new NotSupportedException($"The sandbox document {documentId.ToDebugString()} needs the code model's sandbox files");

    /// <summary>The extra information of a sandbox document; none, as no sandbox is made here.</summary>
    public ExtraSandboxDocumentInfo? GetExtraInfos(RdDocumentId documentId) => null;
  }
}
