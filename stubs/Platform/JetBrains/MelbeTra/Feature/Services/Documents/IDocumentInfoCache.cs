// Stand-in for the vendor platform's IDocumentInfoCache: what the caches know of a file's document.
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.Documents
{
  public interface IDocumentInfoCache
  {
    /// <summary>The length of the file's document when the caches last read it.</summary>
    int GetDocumentLength(IPsiSourceFile sourceFile);
  }
}
