using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using JetBrains.Common.Util;
using JetBrains.DotTrace.Sdk;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.dotTrace.SdkDaemon.Components
{
  // Caches opened IProfile objects and disposes idle ones
  internal sealed class SnapshotCache
  {
    /// <summary>
    /// One cached snapshot; Profile is set only while AccessLock is held, and terminating
    /// LifetimeDef releases the opened profile.
    /// </summary>
    internal sealed class Entry
    {
      public readonly string Key;
      public readonly LifetimeDefinition LifetimeDef;
      public readonly SemaphoreSlim AccessLock;

      public IProfile Profile;
      public DateTime LastAccessUtc;

      public Entry(string key, Lifetime parent)
      {
        Key = key;
        LifetimeDef = parent.CreateNested();
        AccessLock = new SemaphoreSlim(1, 1);
        LastAccessUtc = DateTime.UtcNow;
      }
    }

    private Lifetime MyDaemonLifetime;
    private JetBrains.DotTrace.Sdk.DotTrace MyDotTrace;
    private ILogger MyLogger;

    // global guard for dictionary only
    private readonly object myLock;
    private readonly Dictionary<string, Entry> myEntries;

    public SnapshotCache(Lifetime daemonLifetime, JetBrains.DotTrace.Sdk.DotTrace dotTrace, ILogger logger)
    {
      MyDaemonLifetime = daemonLifetime;
      MyDotTrace = dotTrace;
      MyLogger = logger;

      myLock = new object();
      // Keys are full paths compared case-insensitively, so differently cased spellings of one
      // path share an entry.
      myEntries = new Dictionary<string, Entry>(StringComparer.OrdinalIgnoreCase);
    }

    public int Count
    {
      get
      {
        lock (myLock)
          return myEntries.Count;
      }
    }

    // Acquire (or open if absent) a snapshot by path
    public async System.Threading.Tasks.Task<ProfileSession> AcquireAsync(
      string snapshotPathString,
      InterProcessHandle handle = default)
    {
      if (string.IsNullOrWhiteSpace(snapshotPathString))
        throw new ArgumentException("Snapshot path is empty", nameof(snapshotPathString));

      // If the path cannot be resolved, the raw string is used as the key; a null result falls
      // back to an empty key.
      var key = Logger.CatchIgnore(() => Path.GetFullPath(snapshotPathString), snapshotPathString) ?? string.Empty;

      // get or create entry and mark as touched
      Entry entry;
      lock (myLock)
      {
        if (!myEntries.TryGetValue(key, out entry))
        {
          // The entry is inserted before the snapshot is opened, so concurrent callers for the
          // same path wait on the same AccessLock instead of opening it twice.
          entry = new Entry(key, MyDaemonLifetime);
          myEntries[key] = entry;
        }
        entry.LastAccessUtc = DateTime.UtcNow;
      }

      // precise per-snapshot serialization
      await entry.AccessLock.WaitAsync(MyDaemonLifetime).ConfigureAwait(false);

      try
      {
        // Restamped after the wait, since queueing for the lock may take longer than the idle
        // cutoff.
        entry.LastAccessUtc = DateTime.UtcNow;

        if (entry.Profile == null)
        {
          // open the snapshot
          MyLogger.Info($"Opening snapshot: {key}");

          var path = FileSystemPath.Parse(key);

          var profile = await MyDotTrace.OpenProfile(entry.LifetimeDef.Lifetime, new FilePathWithHandle(path, handle), false)
            .ConfigureAwait(false);

          // A failed open leaves no entry behind, so the next caller retries with a fresh
          // lifetime.
          if (profile == null)
          {
            // if opening fails, remove and terminate
            lock (myLock)
              myEntries.Remove(key);
            entry.LifetimeDef.Terminate();
            throw new InvalidOperationException($"Failed to open snapshot at '{key}'");
          }

          entry.Profile = profile;
          MyLogger.Info($"Snapshot opened: {key}");
        }

        // On success the lock stays held and is handed to the session; only its Dispose releases
        // it.
        return new ProfileSession(entry, OnSessionDisposed);
      }
      catch
      {
        // Any failure before a session exists must release the lock here, or the entry stays
        // locked for good.
        entry.AccessLock.Release();
        throw;
      }
    }

    // called by ProfileSession.Dispose: restamp access time and exit the per-snapshot lock
    private void OnSessionDisposed(Entry entry)
    {
      entry.LastAccessUtc = DateTime.UtcNow; // important: idle clock restarts here
      entry.AccessLock.Release();
    }

    // evict entries idle longer than cutoff; returns total terminated
    public int EvictIdle(DateTime cutoffUtc)
    {
      // collect candidates without taking per-entry locks (cheap snapshot)
      List<Entry> candidates;
      // Reads LastAccessUtc without per-entry locks, so this list may hold entries that become
      // busy or are touched again.
      lock (myLock)
        candidates = myEntries.Where(kvp => kvp.Value.LastAccessUtc < cutoffUtc).Select(kvp => kvp.Value).ToList();

      var evicted = 0;

      foreach (var entry in candidates)
      {
        // try take per-snapshot lock; if busy, skip
        if (!entry.AccessLock.Wait(0))
        {
          // A busy entry is skipped rather than waited on, so eviction never blocks behind a
          // caller.
          MyLogger.Verbose($"Skipping eviction of snapshot in use: {entry.Key}");
          continue;
        }

        try
        {
          // re-check idle under the snapshot lock
          if (entry.LastAccessUtc >= cutoffUtc)
            continue;

          // remove from dictionary to prevent new acquisition of this entry
          lock (myLock)
          {
            // The key may now map to a newer entry after a failed open or an earlier eviction;
            // only this exact entry is removed.
            if (!myEntries.TryGetValue(entry.Key, out var current) || !ReferenceEquals(current, entry))
              continue;
            myEntries.Remove(entry.Key);
          }

          MyLogger.Info($"Evicting idle snapshot: {entry.Key} (last access {entry.LastAccessUtc:O})");

          // terminate lifetime: releases the opened profile
          entry.LifetimeDef.Terminate();
          evicted++;
        }
        finally
        {
          // Released even after termination, so a caller that took this entry before removal can
          // still acquire the lock and then fails on the terminated lifetime.
          entry.AccessLock.Release();
        }
      }

      return evicted;
    }
  }
}
