/*
 * Extracts a diagsession dump archive into a per-user cache folder and returns the extracted
 * directory. GetOrCreateDecompressedDirectorySync checks the file, opens it as a zip, and builds a
 * cache path from the dump's name and a hash of its entry names. If a directory already exists at
 * that path, it is returned without extracting again. Otherwise extraction runs as a cancelable
 * task through the supplied executor, writing each entry under the cache path and reporting
 * progress, and the directory is removed if any step fails.
 */
using System;
using System.IO.Compression;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Environment.Components;
using JetBrains.Application.I18n;
using JetBrains.Application.Progress;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Debugger.DumpHelp
{
  public class DecompressionDiagsessionCache
  {
    private readonly ProductSettingsLocation myProductSettingsLocation;

    private const string DecompressionDiagsessionCacheFolder =
      "DecompressionDiagsessionCache";

    /// <summary>
    /// Resolved on first access to CacheDirectory, under the user's non-roaming settings directory.
    /// </summary>
    private readonly Lazy<FileSystemPath> myLazyCacheDirectory;

    public FileSystemPath CacheDirectory => myLazyCacheDirectory.Value;

    public DecompressionDiagsessionCache(ProductSettingsLocation productSettingsLocation)
    {
      myProductSettingsLocation = productSettingsLocation;
      myLazyCacheDirectory = JetBrains.Util.Lazy.Of(GetCacheDirectory, true);
    }

    [NotNull]
    public FileSystemPath GetOrCreateDecompressedDirectorySync([NotNull] FileSystemPath dumpFile, [NotNull] ITaskExecutor taskExecutor)
    {
      if (!dumpFile.IsValidAndExistFile())
        throw new ArgumentException($"File path: {dumpFile} is invalid");

      if (DumpFormatUtil.GetDumpFormat(dumpFile) != DumpFormatType.Diagsession)
        throw new ArgumentException($"File {dumpFile} is incorrect");

      using var archive = new ZipArchive(dumpFile.OpenFileForReading());
      // Layout is cache/<dump name without extension>/<hash>, so two archives with the same name
      // but different entry lists get separate directories.
      var cacheItem = CacheDirectory / dumpFile.NameWithoutExtension / GetItemHash(archive);
      // A directory here is left only by a completed extraction, because a failed one deletes it.
      if (cacheItem.ExistsDirectory)
        return cacheItem;

      DecompressDump(taskExecutor, dumpFile, archive, cacheItem);

      return cacheItem;
    }

    private static void DecompressDump(ITaskExecutor taskExecutor, FileSystemPath dumpFile, ZipArchive archive, FileSystemPath cacheItem)
    {
      // The task body stores any failure here so it is rethrown on the calling thread after
      // ExecuteTask returns.
      Exception exception = null;
      taskExecutor.ExecuteTask(Strings.Decompress__Text.Format(dumpFile),
        TaskCancelable.Yes, indicator =>
        {
          try
          {
            DecompressDump(indicator, archive, cacheItem);
          }
          catch (Exception e)
          {
            exception = e;
          }
        });
      if (exception != null)
        throw exception;
    }

    private static void DecompressDump(IProgressIndicator indicator, ZipArchive archive, FileSystemPath cacheItem)
    {
      try
      {
        using (indicator.StartProgress(1))
        {
          // Sum of uncompressed entry sizes; each chunk advances progress by its share, e.g. 250
          // bytes read of 1000 total adds 0.25 to the single unit started above.
          var total = archive.Entries.Aggregate(0D, (i, entry) => i + entry.Length);
          // One 80 KB buffer is reused for every entry.
          var buffer = new byte[80 * 1024];

          foreach (var entry in archive.Entries)
          {
            GetEntryPath(cacheItem, entry).WriteStream(stream =>
            {
              using var openedEntry = entry.Open();
              int read;
              while ((read = openedEntry.Read(buffer, 0, buffer.Length)) != 0)
              {
                if (indicator.IsCanceled)
                  throw new OperationCanceledException();
                stream.Write(buffer, 0, read);
                indicator.Advance(read / total);
              }
            });
          }
        }
      }
      catch (Exception e)
      {
        // Removes the partial output, also after cancellation, so a later call does not return it
        // as complete.
        cacheItem.Delete();
        throw e;
      }
    }

    [NotNull]
    private static FileSystemPath GetEntryPath(FileSystemPath cacheItem, ZipArchiveEntry entry)
    {
      // The trailing separator keeps a sibling such as cache\abc2 from matching the base
      // cache\abc\; an entry like ..\x resolves outside the base and is rejected.
      var basePath = System.IO.Path.GetFullPath(cacheItem.FullPath)
        .TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
      var entryPath = cacheItem / entry.FullName;
      var fullEntryPath = System.IO.Path.GetFullPath(entryPath.FullPath);
      if (!fullEntryPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
        throw new System.IO.InvalidDataException($"Archive entry {entry.FullName} is outside of {cacheItem}");
      return entryPath;
    }

    [NotNull]
    private static string GetItemHash(ZipArchive archive)
    {
      // SHA1 of the entry full names joined with '.', cut to its first 10 characters; file
      // contents do not affect it.
      return
        EncryptionUtil
          .SHA1(StringUtil
            .Join(archive.Entries.Select(x => x.FullName), ".")).Substring(0, 10);
    }

    private FileSystemPath GetCacheDirectory()
    {
      return
        myProductSettingsLocation.GetUserSettingsNonRoamingDir() / DecompressionDiagsessionCacheFolder;
    }
  }
}
