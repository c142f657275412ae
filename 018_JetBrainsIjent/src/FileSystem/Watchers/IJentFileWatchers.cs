/*
 * Keeps a thread-safe map from watcher id to watcher and routes remote path-change events to the
 * matching watcher. Each registration is tied to the watcher's own lifetime. Adding it to the map
 * and starting it remotely happen at registration, and removing it and stopping it remotely happen
 * when that lifetime ends.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.Collections.Viewable;
using JetBrains.Ijent.FileSystem.Utils;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.Rider.Model;
using JetBrains.Util.Concurrency.Threading;

namespace JetBrains.Ijent.FileSystem.Watchers;

[ShellComponent(Instantiation.DemandAnyThreadSafe)]
internal class IJentFileWatchers
{
  [NotNull] private readonly InteractionContextModel myModel;

  private readonly ConcurrentDictionary<int, IJentFileWatcher> myWatchers = new();

  public IJentFileWatchers(Lifetime lifetime, [NotNull] InteractionContextModel model)
  {
    myModel = model;
    // A sequential scheduler makes change notifications run one at a time, in the order they
    // arrive.
    model.PathChanged.Scheduler = new SequentialScheduler(nameof(IJentFileWatchers), scheduler: null);
    model.PathChanged.Advise(lifetime, change =>
    {
      // Changes for ids that are not registered, such as watchers already removed, are ignored.
      GetWatcher(change.WatcherId)?.OnChanged(change);
    });
  }

  public void RegisterWatcher([NotNull] IJentFileWatcher watcher)
  {
    try
    {
      watcher.Lifetime.Bracket(
        () => { AddWatcher(watcher); },
        () => { RemoveWatcher(watcher); });
    }
    catch (Exception)
    {
      // This undoes a partial add, for example when the id entered the map but the remote start
      // failed.
      RemoveWatcher(watcher);
      throw;
    }
  }

  private void AddWatcher([NotNull] IJentFileWatcher watcher)
  {
    // A duplicate id throws before anything is sent to the remote side.
    if (!myWatchers.TryAdd(watcher.Id, watcher))
      throw new InvalidOperationException($"Watcher with id {watcher.Id} already exists");
    RdCallEx.SyncInterruptible(myModel.StartWatcher, watcher.Id, TimeSpan.MaxValue, ExchangeMoments.None).ThrowIfNotSuccess();
  }

  private void RemoveWatcher([NotNull] IJentFileWatcher watcher)
  {
    // Removal is skipped when the id is absent, so StopWatcher is sent at most once even if both
    // the catch block and the lifetime end call this.
    if (!myWatchers.TryRemove(watcher.Id, out _))
      return;
    myModel.StopWatcher(watcher.Id);
  }

  [CanBeNull]
  private IJentFileWatcher GetWatcher(int watcherId)
  {
    return myWatchers.GetValueOrDefault(watcherId);
  }
}
