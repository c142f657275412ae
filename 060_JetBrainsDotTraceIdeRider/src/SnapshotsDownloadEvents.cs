/*
 * Tracks snapshot download operations reported by each host connection and republishes them as
 * events. For every connection in the host subscription, it subscribes to that connection's
 * operation signal for as long as the connection lives. Start, Progress and Finish arguments are
 * handled under one lock to add, update or remove the connection in a shared set. Started,
 * state-changed and finished events fire for each connection, and QueueEnded fires when a Finish
 * leaves the set empty.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Profile;

namespace JetBrains.DotTrace.Ide.Rider;

public class SnapshotsDownloadEvents
{
  public SnapshotsDownloadEvents(Lifetime lifetime, [NotNull] IHostProfileSubscription host)
  {
    if (host == null)
    {
      throw new ArgumentNullException(nameof (host));
    }
    // The subscription uses connectionLifetime, so it ends when that connection goes away, not
    // only when the outer lifetime ends.
    host.Connections.ForEachItemFreeThreaded(lifetime, (connectionLifetime, bridge) => bridge.Operation.Advise(connectionLifetime, (args =>
    {
      // The lock serializes handlers from different connections, so the set and the empty check in
      // RemoveProgressor see a consistent count.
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
            // Any action outside the three known ones throws inside the handler.
            throw new ArgumentOutOfRangeException();
        }
      }
    })));
  }

  private void AddProgressor(int processId, ICoreHostProfile core)
  {
    // A connection with process ID 0 is not tracked but still raises SnapshotStarted, and its
    // later Finish removes nothing.
    if (processId != 0)
    {
      this.mySelectedProgressors.Add(core);
    }
    this.SnapshotStarted(core);
  }

  private void RemoveProgressor(ICoreHostProfile core)
  {
    this.mySelectedProgressors.Remove(core);
    this.SnapshotFinished(core);
    // With two tracked connections, the first Finish leaves a count of 1 and no QueueEnded, and
    // the second leaves 0 and raises it.
    if (this.mySelectedProgressors.Count != 0)
    {
      return;
    }
    this.QueueEnded?.Invoke();
  }

  private void UpdateProgressor(ICoreHostProfile id, [NotNull] IProgressStatus status)
  {
    this.SnapshotStateChanged?.Invoke(id, status);
  }

  /// <summary>
  /// These events start with no-op handlers so they can be invoked without a null check, unlike
  /// QueueEnded.
  /// </summary>
  public event SnapshotsDownloadEvents.SnapshotDownloadFinishedDelegate SnapshotFinished = _ => { };

  public event SnapshotsDownloadEvents.SnapshotDownloadStartedDelegate SnapshotStarted = _ => { };

  public event SnapshotsDownloadEvents.SnapshotStateChangedDelegate SnapshotStateChanged = (_, _) => { };

  public event SnapshotsDownloadEvents.CoreChangedDelegate? QueueEnded;

  private readonly object myLock = new object();
  /// <summary>
  /// Because this is a HashSet, a connection started twice is counted once.
  /// </summary>
  private readonly ICollection<ICoreHostProfile> mySelectedProgressors = new HashSet<ICoreHostProfile>();

  public delegate void CoreChangedDelegate();

  public delegate void SnapshotDownloadFinishedDelegate([NotNull] ICoreHostProfile core);

  public delegate void SnapshotDownloadStartedDelegate([NotNull] ICoreHostProfile core);

  public delegate void SnapshotStateChangedDelegate(
    [NotNull] ICoreHostProfile core,
    [NotNull] IProgressStatus status);
}
