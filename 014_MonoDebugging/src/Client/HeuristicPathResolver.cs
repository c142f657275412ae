/*
 * Resolves source paths named in symbols to local user paths in two ways. The first is a cache
 * from short file names to full document URLs, filled from symbol URLs or from scanning
 * directories and queried by GetNearestPath. The second is a table of symbol-prefix to user-prefix
 * mappings that TryResolve walks. One ReaderWriterLockSlim guards the cache, the mapping table and
 * the set of scanned directories. Changed fires only after a prefix mapping is added; cache
 * updates do not fire it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Util;
using JetBrains.Util.Concurrency;
using JetBrains.Util.Logging;
using Debugger.Common.ManagedSymbols;
using Debugger.Common.PathResolution;
using Debugger.Common.Utils;
using JetBrains.Core;
using JetBrains.Diagnostics;
using Mono.Debugging.Autofac;

namespace Mono.Debugging.Client
{
  [DebuggerSessionComponent(typeof(DebuggerType))]
  public class HeuristicPathResolver : ISymbolToUserPathResolver
  {
    private readonly ILogger myLogger;
    /// <summary>
    /// Directories are recorded before they are scanned, so a directory whose scan fails is not
    /// scanned again.
    /// </summary>
    private readonly HashSet<FileSystemPath> myProcessedDirectories = new HashSet<FileSystemPath>();
    /// <summary>
    /// One short name can map to many full paths; GetNearestPath chooses among them.
    /// </summary>
    private readonly OneToSetMap<ShortName, string> myDocumentInfoCache;
    private readonly ReaderWriterLockSlim myLock = new ReaderWriterLockSlim();
    [Injected] protected internal IDebuggerSession Session { get; set; }

    public ISignal<Unit> Changed { get; } = new Signal<Unit>();

    public HeuristicPathResolver(ILogger logger)
    {
      myLogger = logger;
      myDocumentInfoCache = new OneToSetMap<ShortName, string>();
      mySymbolToUserPathMapping = new Dictionary<FileSystemPath, FileSystemPath>();
    }

    public string GetNearestPath(string path)
    {
      // Null or whitespace input returns null without taking the lock.
      if (path.IsNullOrWhitespace()) return null;

      using (myLock.UsingReadLock())
      {
        var documentInfos = myDocumentInfoCache.GetValuesSafe(ShortName.Create(path));
        if (documentInfos.IsEmpty()) return null;
        return DebugPathsUtils.GetNearestPath(path, documentInfos);
      }
    }

    private readonly Dictionary<FileSystemPath, FileSystemPath> mySymbolToUserPathMapping;

    public void AddSymbolToUserPathMapping(string symbolPath, string userPath)
    {
      // Only the differing prefixes of the two paths are stored, so one call also covers sibling
      // files under the same roots.
      var (prefixSymbol, prefixUser) = DebugPathsUtils.GetPrefixMapping(symbolPath, userPath);
      myLogger.Trace($"Path prefix mapping: '{symbolPath}' -> '{prefixSymbol}', '{userPath}' -> '{prefixUser}'");

      using (myLock.UsingWriteLock())
        mySymbolToUserPathMapping[prefixSymbol] = prefixUser;
      // Fired outside the write lock, after the mapping is stored.
      Changed.Fire();
    }

    public void AddDocumentInfos(IEnumerable<ISymbolUrl> urls)
    {
      if (urls.IsNullOrEmpty())
        return;
      // The sequence is enumerated once, before the lock is taken, so lazy enumeration never runs
      // while the write lock is held.
      var urlsCached = urls.ToList();
      using (myLock.UsingWriteLock())
      {
        AddDocumentInfosNoLock(urlsCached);
      }
    }

    /// <summary>
    /// Keys come from each string path's short name, while the ISymbolUrl overload uses the name
    /// that the URL already carries.
    /// </summary>
    private void AddDocumentInfosNoLock(List<string> urls)
    {
      foreach (var url in urls)
        myDocumentInfoCache.Add(ShortName.Create(url), url);
    }

    private void AddDocumentInfosNoLock(List<ISymbolUrl> urls)
    {
      foreach (var url in urls)
        myDocumentInfoCache.Add(url.ShortName, url.OriginUrl);
    }

    public void AddDirectory([NotNull] FileSystemPath directory)
    {
      // A cheap read-locked check first. The write-locked Add below repeats the test, because
      // another thread may add the directory between the two locks.
      using (myLock.UsingReadLock())
      {
        if (myProcessedDirectories.Contains(directory))
          return;
      }

      using (myLock.UsingWriteLock())
      {
        if (!myProcessedDirectories.Add(directory))
          return;
      }

      myLogger.Info($"Preprocess directory: {directory}");

      using (myLogger.Verbose().StopwatchCookie($"Preprocess directory: {directory}"))
      {
        try
        {
          // Blocks on the async read. The scan runs outside any lock, and the write lock is taken
          // only to merge the results.
          var symbols = ManagedSymbolReaderUtil.GetAllDocumentNamesForDirectoryAsync(directory).Result.ToList();
          using (myLock.UsingWriteLock())
          {
            AddDocumentInfosNoLock(symbols);
          }

          myLogger.Verbose($"Read urls count: {symbols.Count} for directory: {directory}");
        }
        catch (Exception ex)
        {
          myLogger.Warn(ex, ExceptionOrigin.ExternalFileIO, $"Failed to {nameof(ManagedSymbolReaderUtil.GetAllSymbolUrlsForDirectory)}");
        }
      }
    }
    
    /// <summary>
    /// Fixed at -100 and never changed.
    /// </summary>
    public int Priority { get; } = -100;
    
    public string TryResolve(ISymbolUrl url)
    {
      var originUrl = FileSystemPath.TryParse(url.OriginUrl);
      using (myLock.UsingReadLock())
      {
        // Walks from the full path up through its parents and stops at the first one with a
        // mapping. If the path cannot be parsed, the loop does not run and null is returned.
        for (var i = originUrl; !i.IsNullOrEmpty(); i = i.Parent)
        {
          var pathUser = mySymbolToUserPathMapping.TryGetValue(i);
          if (pathUser != null)
          {
            // With a mapping from /build/src to /home/u/src, the origin /build/src/a/b.cs matches
            // at /build/src, the remaining a/b.cs is appended, and the result is
            // /home/u/src/a/b.cs.
            return (pathUser / originUrl.RemovePrefix(i).FullPath).FullPath;
          }
        }
      }

      return null;
    }
  }
}
