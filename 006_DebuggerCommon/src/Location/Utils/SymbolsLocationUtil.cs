/*
 * Wraps a file path as a symbols location. The location shows the full path as its presentation,
 * and it opens the file for reading on each request.
 */
using System.IO;
using JetBrains.Annotations;
using JetBrains.Util;

namespace Debugger.Common.Location.Utils
{
  public static class SymbolsLocationUtil
  {
    /// <summary>The symbols in the file at the path.</summary>
    [NotNull]
    public static ISymbolsLocation ToSymbolsLocation([NotNull] this FileSystemPath path) => new FileSymbolsLocation(path);

    private sealed class FileSymbolsLocation : ISymbolsLocation
    {
      private readonly FileSystemPath myPath;

      public FileSymbolsLocation(FileSystemPath path) => myPath = path;

      public string Presentation => myPath.FullPath;

      /// <summary>
      /// Each call opens a new read-only stream, which the caller must dispose; the call throws if
      /// the file is gone.
      /// </summary>
      public Stream OpenForReading() => File.OpenRead(myPath.FullPath);

      public override string ToString() => Presentation;
    }
  }
}
