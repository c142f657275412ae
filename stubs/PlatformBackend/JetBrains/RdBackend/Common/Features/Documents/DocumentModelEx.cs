// Stand-in for the vendor platform's helpers of document models.
using System.Linq;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.Documents
{
  public static class DocumentModelEx
  {
    /// <summary>The sandbox that the document is, null for the document of a file.</summary>
    public static SandboxInfo GetSandboxInfo(this RdDocumentModel documentModel) => documentModel.Extensions.OfType<SandboxInfo>().FirstOrDefault();
  }
}
