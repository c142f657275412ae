// Stand-in for the vendor platform's FileSystemEventPathTrie: the paths of a batch of file system
// changes, each kept once, but those that the filter drops.
using System;
using System.Collections.Generic;
using JetBrains.Util;

namespace JetBrains.Application.FileSystemTracker
{
  public sealed class FileSystemEventPathTrie
  {
    private readonly ILogger myLogger;
    private readonly Func<VirtualFileSystemPath, bool> myIsIgnored;
    private readonly HashSet<VirtualFileSystemPath> myPaths = new HashSet<VirtualFileSystemPath>();

    public FileSystemEventPathTrie(ILogger logger, Func<VirtualFileSystemPath, bool> isIgnored)
    {
      myLogger = logger;
      myIsIgnored = isIgnored;
    }

    public IReadOnlyCollection<VirtualFileSystemPath> Paths => myPaths;

    public void Add(VirtualFileSystemPath path)
    {
      if (myIsIgnored(path)) return;
      if (myPaths.Add(path)) myLogger.Verbose($"File system change: {path}");
    }
  }
}
