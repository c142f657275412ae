// Stand-in for the vendor build system's Compression: packs the build's files into a zip file.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using JetBrains.Util;
using JetBrains.Util.Storage;

namespace JetBrains.Build
{
  public static class Compression
  {
    /// <summary>The zip file of the name that holds the files under their relative paths (logged under its name).</summary>
    public static ImmutableFileItem ZipCompress(string fileName, IEnumerable<ImmutableFileItem> files, ILogger logger) =>
      ZipCompress(fileName, System.Linq.Enumerable.ToList(files), logger, fileName);

    /// <summary>The zip file of the name that holds the files under their relative paths.</summary>
    public static ImmutableFileItem ZipCompress(string fileName, IReadOnlyCollection<ImmutableFileItem> files, ILogger logger, string title)
    {
      using var stream = new MemoryStream();
      using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
        foreach (var file in files)
        {
          using var entry = zip.CreateEntry(file.RelativePath.FullPath).Open();
          entry.Write(file.Content);
        }
      logger.Info($"{title}: {files.Count} files zipped into {fileName}");
      return new ImmutableFileItem(RelativePath.Parse(fileName), stream.ToArray());
    }
  }
}
