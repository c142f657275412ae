/*
 * Represents one remote file watcher, identified by the id from the create request, as a
 * JetFileSystemWatcher. Each RdPathChange handed to OnChanged is converted against this watcher
 * and delivered to the callbacks as a one-element batch. Disposal sets the Disposed flag and
 * terminates the watcher's lifetime, which ends anything bound to Lifetime.
 */
using System;
using System.IO;
using JetBrains.Annotations;
using JetBrains.Ijent.Utils;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Ijent.FileSystem.Watchers;

internal class IJentFileWatcher : JetFileSystemWatcher
{
  private JetFileSystemWatcher.IWatcherEvents myWatcherEvents;
  private readonly LifetimeDefinition myLifetimeDefinition;
  private readonly Lazy<PathWildcard?> myLazyFilter;
  private bool myIsDisposed;

  public IJentFileWatcher(
    int id,
    [NotNull] VirtualFileSystemPath directory,
    [CanBeNull] string filter,
    NotifyFilters notifyFilters,
    bool includeSubdirectories,
    [NotNull] IWatcherEvents watcherEvents
  )
  {
    myWatcherEvents = watcherEvents;
    myLifetimeDefinition = Lifetime.Define();
    // The wildcard is built on first access to Filter. A null or empty filter means no wildcard.
    myLazyFilter = Lazy.Of(() => string.IsNullOrEmpty(filter) ? null : new PathWildcard(filter!), assumeThreadSafe: true);
    Id = id;
    Directory = directory;
    IncludeSubdirectories = includeSubdirectories;
    NotifyFilters = notifyFilters;
  }

  public void OnChanged(RdPathChange change)
  {
    var fileSystemEvent = change.ToFileSystemEvent(this);
    myWatcherEvents.OnFileSystemChanged(new[] { fileSystemEvent });
  }

  public override void Dispose()
  {
    myIsDisposed = true;
    // The flag is set before termination, so code run by termination already sees Disposed as
    // true.
    myLifetimeDefinition.Terminate();
  }

  public int Id { get; }
  public Lifetime Lifetime => myLifetimeDefinition.Lifetime;

  public override VirtualFileSystemPath Directory { get; }
  public override bool IncludeSubdirectories { get; }
  public override PathWildcard? Filter => myLazyFilter.Value;
  public override NotifyFilters NotifyFilters { get; }
  public override bool Disposed => myIsDisposed;
}
