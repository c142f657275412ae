// Stand-in for the vendor platform's document helpers: the path of a document's file, empty for a
// document of no file.
using JetBrains.DocumentModel;
using JetBrains.Util;

namespace JetBrains.DocumentManagers
{
  public static class DocumentEx
  {
    public static VirtualFileSystemPath TryGetFilePath(this IDocument document) =>
      VirtualFileSystemPath.TryParse(document.Moniker, InteractionContext.SolutionContext);
  }
}
