// Stand-in for the stream overload of SharpZipLib's FastZip.ExtractZip (1.3.3 and later), over the
// SharpZipLib 4.84 that Mono's documentation library is built against (the two cannot be loaded
// side by side under one assembly name): the older library extracts from a file, so the stream is
// copied to a temporary one first. It restores no dates (its callers pass false) and, like the
// older library, does not check entries for parent traversal.
using System.IO;

namespace ICSharpCode.SharpZipLib.Zip
{
  public static class FastZipStreamEx
  {
    public static void ExtractZip(this FastZip fastZip, Stream inputStream, string targetDirectory, FastZip.Overwrite overwrite,
      FastZip.ConfirmOverwriteDelegate confirmDelegate, string fileFilter, string directoryFilter, bool restoreDateTime, bool isStreamOwner,
      bool allowParentTraversal)
    {
      var file = Path.GetTempFileName();
      try
      {
        using (var copy = File.Create(file))
          inputStream.CopyTo(copy);
        fastZip.ExtractZip(file, targetDirectory, overwrite, confirmDelegate, fileFilter, directoryFilter);
      }
      finally
      {
        File.Delete(file);
        if (isStreamOwner) inputStream.Dispose();
      }
    }
  }
}
