// Stand-in for the vendor platform's JetFileSystemWatcher: watches a folder of an interaction
// context and reports its changes to its events.
using System;
using System.Collections.Generic;
using System.IO;

namespace JetBrains.Util
{
  public abstract class JetFileSystemWatcher : IDisposable
  {
    public abstract VirtualFileSystemPath Directory { get; }
    public abstract bool IncludeSubdirectories { get; }
    public abstract PathWildcard Filter { get; }
    public abstract NotifyFilters NotifyFilters { get; }
    public abstract bool Disposed { get; }
    public abstract void Dispose();

    public interface IWatcherEvents
    {
      void OnFileSystemChanged(IReadOnlyList<FileSystemEvent> events);
    }
  }
}
