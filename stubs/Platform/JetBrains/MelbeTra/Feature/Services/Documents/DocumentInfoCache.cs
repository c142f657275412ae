// Stand-in for the vendor platform's document info cache: the caches read a file's document at once, so its length is the document's.
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Documents
{
  [SolutionComponent]
  public class DocumentInfoCache : IDocumentInfoCache
  {
    public int GetDocumentLength(IPsiSourceFile sourceFile) => sourceFile.Document?.GetTextLength() ?? 0;
  }
}
