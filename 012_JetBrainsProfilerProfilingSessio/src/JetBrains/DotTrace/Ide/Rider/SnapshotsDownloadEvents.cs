/*
 * Raises snapshot download events from the start, progress and finish notifications of every
 * profiled-host connection. The constructor subscribes to each connection for that connection's
 * lifetime, and every callback runs under one lock, so the tracking set changes and events fire
 * one at a time. Started bridges with a nonzero process id join the set, and a finish that leaves
 * the set empty raises QueueEnded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Profile;

namespace JetBrains.DotTrace.Ide.Rider
{
  public class SnapshotsDownloadEvents
  {
    public event CoreChangedDelegate QueueEnded;
    /// <summary>
    /// These events start with empty handlers, so they can be invoked without a null check;
    /// QueueEnded has no default handler and is invoked with a null-conditional call.
    /// </summary>
    public event SnapshotDownloadStartedDelegate SnapshotStarted = _ => { };
    public event SnapshotDownloadFinishedDelegate SnapshotFinished = _ => { };
    public event SnapshotStateChangedDelegate SnapshotStateChanged = (_, __) => { };

    private readonly object myLock = new object();
    /// <summary>
    /// Bridges whose download is still running; it is read and changed only from the locked
    /// callback.
    /// </summary>
    private readonly ICollection<ICoreHostProfile> mySelectedProgressors = new HashSet<ICoreHostProfile>();

    public SnapshotsDownloadEvents(Lifetime lifetime, [NotNull] IHostProfileSubscription host)
    {
      switch (host)
      {
        case null:
          throw new ArgumentNullException(nameof(host));
      }

      host.Connections.ForEachItemFreeThreaded(lifetime, (lifetime1, bridge) =>
      {
        bridge.Operation.Advise(lifetime1, args =>
        {
          // Connections are enumerated free-threaded, so callbacks from different bridges can
          // arrive concurrently; the lock keeps the HashSet consistent, and event handlers run
          // while it is held.
          lock (myLock)
          {
            switch (args.Action)
            {
              case StartProgressFinish.Start:
                AddProgressor(bridge.ProfileeProcessInfo.ProcessId, bridge);
                break;
              case StartProgressFinish.Progress:
                UpdateProgressor(bridge, args.Status);
                break;
              case StartProgressFinish.Finish:
                RemoveProgressor(bridge);
                break;
              default:
                throw new ArgumentOutOfRangeException();
            }
          }
        });
      });
    }

    private void AddProgressor(int processId, ICoreHostProfile core)
    {
      if (processId != 0)
      {
        mySelectedProgressors.Add(core);
      }

      SnapshotStarted.Invoke(core);
    }

    private void RemoveProgressor(ICoreHostProfile core)
    {
      mySelectedProgressors.Remove(core);
      SnapshotFinished.Invoke(core);
      // Example: bridges for processes 10 and 20 start; the first finish leaves one entry, and the
      // second empties the set and ends the queue. A bridge with process id 0 is never added, so
      // its finish raises QueueEnded whenever the set is already empty.
      if (!mySelectedProgressors.Any())
      {
        QueueEnded?.Invoke();
      }
    }

    private void UpdateProgressor(ICoreHostProfile id, [NotNull] IProgressStatus status)
    {
      SnapshotStateChanged?.Invoke(id, status);
    }

    public delegate void SnapshotDownloadStartedDelegate([NotNull] ICoreHostProfile core);

    public delegate void SnapshotDownloadFinishedDelegate([NotNull] ICoreHostProfile core);

    public delegate void SnapshotStateChangedDelegate([NotNull] ICoreHostProfile core, [NotNull] IProgressStatus status);

    public delegate void CoreChangedDelegate();
  }
}
