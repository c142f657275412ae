/*
 * Returns the full path of a document's file, or null when looking up that path throws any
 * exception.
 */
using JetBrains.DocumentManagers;
using JetBrains.DocumentModel;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.CodeCompletion
{
  public static class DocumentServices
  {
    public static string GetFilePath(IDocument document)
    {
      try
      {
        return document.TryGetFilePath().FullPath;
      }
      catch (System.Exception)
      {
        return null;
      }
    }
  }
}
