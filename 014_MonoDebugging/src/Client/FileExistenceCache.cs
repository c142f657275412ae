/*
 * Caches whether file system paths exist for a debugger session. On Windows the check goes through
 * a timeout-guarded file system service, and elsewhere it reads the path directly. The first
 * answer for a path, including Missing from errors or timeouts, is kept for the life of the cache.
 * Extension methods turn the three-way existence value into boolean checks, with overloads for raw
 * strings.
 */
using System;
using System.Collections.Concurrent;
using Debugger.Common.Utils;
using Mono.Debugging.Autofac;
using JetBrains.Annotations;
using JetBrains.Diagnostics.StringInterpolation;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TimeUtils;
using JetBrains.Util.Logging;

namespace Mono.Debugging.Client;

[DebuggerSessionComponent]
public class FileExistenceCache : IFileExistenceCache
{
  private readonly IFileSystemWithTimeoutOperations myWithTimeoutOperations;

  public FileExistenceCache(IFileSystemWithTimeoutOperations withTimeoutOperations) =>
    myWithTimeoutOperations = withTimeoutOperations;

  private static readonly TimeSpan ourExistenceCheckTimeout = 0.5.Seconds();
  /// <summary>
  /// Entries are never removed, so a path first seen as Missing stays Missing even if it appears
  /// later.
  /// </summary>
  private readonly ConcurrentDictionary<FileSystemPath, FileSystemPath.Existence> myCache = new();

  // Use the extension methods below
  public FileSystemPath.Existence Exists(FileSystemPath path) => myCache.GetOrAdd(path, abs);

  private readonly ILogger myLogger = Logger.GetLogger<FileExistenceCache>();

  /// <summary>
  /// Runs as the GetOrAdd factory. ConcurrentDictionary may call it more than once for one path
  /// under concurrent calls, but only one result is stored.
  /// </summary>
  private FileSystemPath.Existence abs(FileSystemPath p)
  {
    try
    {
      // Empty, relative, or OS-invalid paths give Missing without touching the disk. Only Windows
      // gets the 0.5-second timeout.
      return !p.IsEmpty && p.IsAbsolute && p.IsValidOnCurrentOS
        ? PlatformUtil.IsRunningUnderWindows
          ? myWithTimeoutOperations.Exists(p, ourExistenceCheckTimeout)
          : p.Exists
        : FileSystemPath.Existence.Missing;
    }
    catch (Exception ex)
    {
      // Errors are logged and reported as Missing, and that Missing result is cached like any
      // other.
      myLogger.Error(ex, $"Failed to check whether the path exists: {p}");
      return FileSystemPath.Existence.Missing;
    }
  }
}

public static class FileExistenceCacheUtil
{
  public static bool ExistsFile([NotNull] this IFileExistenceCache cache, [NotNull] FileSystemPath path) =>
    cache.Exists(path) == FileSystemPath.Existence.File;

  public static bool ExistsDirectory([NotNull] this IFileExistenceCache cache, [NotNull] FileSystemPath path) =>
    cache.Exists(path) == FileSystemPath.Existence.Directory;

  public static bool Missing([NotNull] this IFileExistenceCache cache, [NotNull] FileSystemPath path) =>
    cache.Exists(path) == FileSystemPath.Existence.Missing;

  /// <summary>
  /// The string overloads parse with FileSystemPath.TryParse before the lookup, so the cache is
  /// keyed by the parsed path.
  /// </summary>
  public static bool ExistsFile([NotNull] this IFileExistenceCache cache, [NotNull] string path) =>
    cache.Exists(FileSystemPath.TryParse(path)) == FileSystemPath.Existence.File;

  public static bool ExistsDirectory([NotNull] this IFileExistenceCache cache, [NotNull] string path) =>
    cache.Exists(FileSystemPath.TryParse(path)) == FileSystemPath.Existence.Directory;

  public static bool Missing([NotNull] this IFileExistenceCache cache, [NotNull] string path) =>
    cache.Exists(FileSystemPath.TryParse(path)) == FileSystemPath.Existence.Missing;
}
